/*
 * A Windows Mobile screen that shows the reading list, or the archive list when IsArchive is set.
 * ReadingListModel holds the rows and applies the status filter, title/tag filter, sort order and
 * archive flag. ReadingListRowRenderer draws the rows, and the HList control is bound to both in
 * the Load handler. The filter box, sort combo, state labels and context menu send their changes
 * to the model, and the menu acts on selectedRILItem. The Invoke* and SetSync* methods move sync
 * and list updates onto the UI thread, which needs a window handle, so KeepHandle runs in the
 * constructor. A nested listener writes the row count to the status bar whenever the model reports
 * a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using Microsoft.WindowsCE.Forms;

using StedySoft.SenseSDK;
using System.Drawing;

namespace LateReader {
    /// <summary>
    /// <c>ReadingListForm</c> holds the Reading List
    /// UI and logic.
    /// </summary>
    public class ReadingListForm : Form {
        #region Fields

        #region UI Controls

        /// <summary>Designer components container</summary>
        private System.ComponentModel.IContainer components;
        /// <summary>Toplevel menu</summary>
        private System.Windows.Forms.MainMenu mnuMain;
        /// <summary>Back menu item</summary>
        private System.Windows.Forms.MenuItem mnuBack;
        /// <summary>List control that displays imported items</summary>
        private org.hs.ui.HList senseListCtrl;
        /// <summary>Link label for state READ</summary>
        private System.Windows.Forms.LinkLabel lblRead;
        /// <summary>Link label for state NEW</summary>
        private System.Windows.Forms.LinkLabel lblNew;
        /// <summary>Combobox with sort types</summary>
        private StedySoft.SenseSDK.SenseComboControl cmbSortType;
        /// <summary>Edit box with filter text</summary>
        private StedySoft.SenseSDK.SenseTextboxControl txtFilter;
        /// <summary>Header of the form</summary>
        private StedySoft.SenseSDK.SenseHeaderControl header;
        /// <summary>Link label for state NOT_DEFINED</summary>
        private System.Windows.Forms.LinkLabel lblAll;
        /// <summary>Context menu of the list</summary>
        private System.Windows.Forms.ContextMenu mnuListContext;
        /// <summary>
        /// Context menu items. The text and Enabled state of mnuMarkAsRead and menuMarkForDownload
        /// are set again in mnuListContext_Popup every time the menu opens with a row selected.
        /// </summary>
        private System.Windows.Forms.MenuItem mnuEdit;
        private System.Windows.Forms.MenuItem mnuMarkAsRead;
        private System.Windows.Forms.MenuItem mnuShowTextMore;
        private System.Windows.Forms.MenuItem mnuShowTextLess;
        private System.Windows.Forms.MenuItem mnuOpenInExternalBrowser;
        private System.Windows.Forms.MenuItem menuMarkForDownload;
        /// <summary>Sync menu item</summary>
        private System.Windows.Forms.MenuItem mnuSync;
        /// <summary>Status and progress bar</summary>
        private org.hs.ui.SenseProgressbar statusBar;
        /// <summary>Reference to inputpanel (needed for enabling IME)</summary>
        private Microsoft.WindowsCE.Forms.InputPanel sip;
        #endregion

        /** Application reference */
        private LateReaderApp lateReader;

        /// <summary>
        /// The row object of the current selection, set in senseListCtrl_RowSelectionChanged, or
        /// null when no row is selected. Each context menu handler returns early while it is null.
        /// </summary>
        private RILItem selectedRILItem;

        /// <summary>
        /// Holds the archive flag, the filters and the sort order, and maps row indexes to RILItem
        /// objects. statusUpdater listens to it.
        /// </summary>
        private ReadingListModel model;
        private ReadingListRowRenderer renderer;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the reading list form.
        /// </summary>
        /// <param name="lateReader">LateReader instance</param>
        public ReadingListForm(LateReaderApp lateReader) {
            this.lateReader = lateReader;

            // The model and renderer are created before the controls but are attached to
            // senseListCtrl only in ReadingListForm_Load.
            model = new ReadingListModel(lateReader);
            renderer = new ReadingListRowRenderer(lateReader); 

            InitializeComponent();
            KeepHandle();

            // Must follow InitializeComponent, because statusBar is created there.
            statusUpdater = new StatusUpdater(lateReader, statusBar, model);
            model.AddListener(statusUpdater);
        }
        #endregion

        #region Event handling
        #region Public
        /// <summary>
        /// Enable/disable archive mode 
        /// </summary>
        public bool IsArchive {

            get { return model.IsArchieve; }

            // Resets the whole view. In reading mode it shows the state labels and selects New. In
            // archive mode it hides them and makes no status filter call, so the model keeps
            // whatever status filter it had. Both modes then clear the filter text and sort newest
            // first.
            set{
                model.IsArchieve = value;
                lblAll.Visible = !value;
                lblNew.Visible = !value;
                lblRead.Visible = !value;
                if(value)
                    header.Text = "Archive List";
                else {
                    header.Text = "Reading List";
                    // lblNew_Click does not use its arguments, so null is passed for both.
                    lblNew_Click(null,null);
                }

                txtFilter.Text = "";
                cmbSortType.SelectedIndex = 0;
                model.SetTitleTagFilter(txtFilter.Text.ToLower(System.Globalization.CultureInfo.InvariantCulture));
                model.Sort(ReadingListSortType.NEWEST);
            }
        }
        #endregion

        #region Private

        /// <summary>Handle <c>Load</c> event</summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Argument describing the event</param>
        private void ReadingListForm_Load(object sender, System.EventArgs e) {
            // Unsubscribing makes the body run at most once. Otherwise a second Load would attach
            // RowClicked and RowSelectionChanged twice.
            this.Load -= new System.EventHandler(this.ReadingListForm_Load);
            // Fill combobox
            if(cmbSortType.Items.Count() == 0) {
                    // The order of these items must match the switch in
                    // cmbSortType_OnSelectedIndexChanged: 0 Newest, 1 Oldest, 2 Title, 3 Site.
                    cmbSortType.Items.Add(new SenseComboControl.Item("Newest", ReadingListSortType.NEWEST));
                    cmbSortType.Items.Add(new SenseComboControl.Item("Oldest", ReadingListSortType.OLDEST));
                    cmbSortType.Items.Add(new SenseComboControl.Item("Title", ReadingListSortType.TITLE));
                    cmbSortType.Items.Add(new SenseComboControl.Item("Site", ReadingListSortType.SITE));
                    cmbSortType.SelectedIndex = 0;
            }

            senseListCtrl.Model = model;
            senseListCtrl.Renderer = renderer;
            
            senseListCtrl.RowClicked +=
                new org.hs.ui.HList.OnRowClickedDelegate(senseListCtrl_OnRowClicked);

            senseListCtrl.RowSelectionChanged +=
                new org.hs.ui.HList.OnRowSelectionChangedDelegate(senseListCtrl_RowSelectionChanged);

            senseListCtrl.PopupMenu = mnuListContext;

            model.Sort(ReadingListSortType.NEWEST);

            // Enable IME capabilities
            SIP.Enable(txtFilter.Handle);
            RefreshList();
        }

        /// <summary>Updates a single list item in the UI thread</summary>
        delegate void UpdateListItemDelegate(RILItem item);

        public void InvokeSyncFinished() {
            // Invoke blocks the calling thread until SyncFinishedInUIThread has run on the UI
            // thread.
            Invoke(new EventHandler(SyncFinishedInUIThread));
        }

        public void SyncFinishedInUIThread(object sender, EventArgs args) {
            // Undoes the change mnuSync_Click made: the text back from "Stop Sync" and Enabled
            // back from false. It then asks statusUpdater to show the row count, which it does
            // only if lateReader no longer reports syncing.
            mnuSync.Text = "Sync";
            mnuSync.Enabled = true;
            statusUpdater.DataChanged();
        }

        public void InvokeListModified() {
            Invoke(new EventHandler(UpdateReadingListInUIThread));
        }

        private void UpdateReadingListInUIThread(object sender, EventArgs args) {
            // First reapplies the sort chosen in the combo. Assigning IsArchive to itself then
            // runs its setter, which empties the filter, moves the combo to index 0 and sorts
            // NEWEST. So the list ends newest-first with no filter.
            cmbSortType_OnSelectedIndexChanged(null, cmbSortType.SelectedIndex);
            IsArchive = IsArchive;
        }

        public void InvokeListItemModified(RILItem item) {
            UpdateListItemDelegate doit = UpdateReadingListItemInUIThread;
            // The item is passed as the single element of the argument array of the
            // UpdateListItemDelegate.
            Invoke(doit, new object[] { item });
        }

        private void UpdateReadingListItemInUIThread(RILItem item) {
            // The renderer refreshes the item's favicon before the control is invalidated and
            // repainted.
            renderer.UpdateFavicon(item);
            senseListCtrl.Invalidate();
            senseListCtrl.Refresh();
        }

        private void RefreshList() {
            senseListCtrl.Refresh();
        }

        /// <summary>Handle closing of form</summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Argument describing the event</param>
        private void mnuBack_Click(object sender, EventArgs e) {
            this.Close();
        }

        //--------------------------------------------------------------------
        // Context Menu Handlers
        
        private void senseListCtrl_RowSelectionChanged(org.hs.ui.HList owner, int row) {
            // A row of -1 means nothing is selected. Otherwise the model maps the row index in the
            // current filtered, sorted view to its item.
            selectedRILItem = (row == -1) ? null : (RILItem)model.GetRowObject(row);
        }

        private void ShowSelectedPageText(
            bool isLessMode 
            ) {

            if(selectedRILItem != null) {
                // The row index is read before ShowPageText runs. Afterwards only that one row is
                // reported changed, so the list redraws it.
                int row = senseListCtrl.SelectedRow;
                lateReader.ShowPageText(selectedRILItem, isLessMode);
                model.FireRowsChanged(row, 1);
            }
        }

        /// <summary>Handle clicks on a list row</summary>
        private void senseListCtrl_OnRowClicked(org.hs.ui.HList owner, int row) {
            // Clicking a row opens the text in less mode, the same as the "Open Text : Less" menu
            // item.
            ShowSelectedPageText(true);
        }

        //--------------------------------------------------------------------

        /// <summary>Handle changes of the filter text box</summary>
        private void txtFilter_TextChanged(object sender, EventArgs e) {
            // Lower-cased with the invariant culture, the same way the IsArchive setter passes the
            // filter text.
            model.SetTitleTagFilter(txtFilter.Text.ToLower(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>Handle selection of the sort type</summary>
        /// <param name="Sender">Source of event</param>
        /// <param name="Index">Selected index</param>
        private void cmbSortType_OnSelectedIndexChanged(Object Sender, int Index) {
            // -1 means no entry is selected, and the current sort is kept.
            if(Index == -1)
                return;
            ReadingListSortType sortType;
            switch(Index) {
                case 0 :
                    sortType = ReadingListSortType.NEWEST;
                    break;
                case 1 :
                    sortType = ReadingListSortType.OLDEST;
                    break;
                case 2 :
                    sortType = ReadingListSortType.TITLE;
                    break;
                case 3 :
                    sortType = ReadingListSortType.SITE;
                    break;
                default :
                    // Only indexes 0 to 3 exist, because the Load handler fills exactly four
                    // items.
                    throw new Exception("Unknown sort type : "+Index+"!!!");
            }
            model.Sort(sortType);
        }

        private void lblAll_Click(object sender, EventArgs e) {
            SetStatusLabelSelected(lblAll, true);
            SetStatusLabelSelected(lblNew, false);
            SetStatusLabelSelected(lblRead, false);

            // NOT_DEFINED is the filter value for "All", so the model applies no status
            // restriction.
            model.SetStatusFilter(RILItemStateEx.NOT_DEFINED);
        }

        private void SetStatusLabelSelected(LinkLabel label, bool isSelected) {
            Font oldFont = label.Font;
            // The selected label gets the plain form font in CornflowerBlue, and the others get a
            // new underlined font in Blue. For example, clicking Read leaves New and All looking
            // like links.
            if(isSelected) {
                label.Font = this.Font;
                label.ForeColor = System.Drawing.Color.CornflowerBlue;
            } else {
                label.Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Underline);
                label.ForeColor = System.Drawing.Color.Blue;
            }
            // Only the underlined fonts made here are released; the form's font stays.
            if(oldFont != this.Font)
                oldFont.Dispose();
        }

        private void lblRead_Click(object sender, EventArgs e) {
            SetStatusLabelSelected(lblAll, false);
            SetStatusLabelSelected(lblNew, false);
            SetStatusLabelSelected(lblRead, true);

            model.SetStatusFilter(RILItemStateEx.READ);
        }

        private void lblNew_Click(object sender, EventArgs e) {
            SetStatusLabelSelected(lblAll, false);
            SetStatusLabelSelected(lblNew, true);
            SetStatusLabelSelected(lblRead, false);

            model.SetStatusFilter(RILItemStateEx.NEW);
        }

        /// <summary>Handle MenuItem delete</summary>
        private void mnuDelete_Click(object sender, EventArgs e) {
        }

        /// <summary>Handle click in MenuItem OpenInBrowser</summary>
        private void mnuOpenInExternalBrowser_Click(object sender, EventArgs e) {
            if(selectedRILItem == null)
                return;

            lateReader.ShowItemInExternalBrowser(selectedRILItem);
        }

        private void mnuShowTextLess_Click(object sender, EventArgs e) {
            ShowSelectedPageText(true);
        }

        private void mnuShowTextMore_Click(object sender, EventArgs e) {
            ShowSelectedPageText(false);
        } 

        private void mnuMarkAsRead_Click(object sender, EventArgs e) {
            if(selectedRILItem == null)
                return;

            // Toggles by row index rather than by item. SelectedRow is expected to be the row that
            // set selectedRILItem.
            model.ToggleReadMark(senseListCtrl.SelectedRow);
        }

        private void menuEdit_Click(object sender, EventArgs e) {
            if(selectedRILItem == null)
                return;

            lateReader.ShowEditItemForm(selectedRILItem);
        }

        private void mnuListContext_Popup(object sender, EventArgs e) {
            // With no selection the menu keeps the text and Enabled state from the last time it
            // opened.
            if(selectedRILItem == null)
                return;

            // A read item offers "Mark as unread", any other "Mark as read"; the toggle itself is
            // done by the model.
            if(selectedRILItem.StateEx == RILItemStateEx.READ) {
                mnuMarkAsRead.Text = "Mark as unread";
            } else {
                mnuMarkAsRead.Text = "Mark as read";
            }

            if(selectedRILItem.PageMarkedForDownloadLess) {
                menuMarkForDownload.Text = "Unmark for download";
            } else {
                menuMarkForDownload.Text = "Mark for download";
            }

            bool isSyncing = lateReader.IsSyncing;
            // Both toggles are disabled while lateReader reports a sync in progress.
            menuMarkForDownload.Enabled = !isSyncing;
            mnuMarkAsRead.Enabled = !isSyncing;
        }

        private void menuMarkForDownload_Click(object sender, EventArgs e) {
            if(selectedRILItem == null)
                return;

            model.ToggleMarkForDownload(senseListCtrl.SelectedRow);
        }

        private void mnuSync_Click(object sender, EventArgs e) {
            // One menu item both starts and stops a sync. Stopping disables it until
            // SyncFinishedInUIThread enables it again and sets its text back to "Sync".
            if(lateReader.IsSyncing) {
                lateReader.StopSync();
                mnuSync.Enabled = false;
            } else {
                lateReader.Sync();
                mnuSync.Text = "Stop Sync";
            }
        }
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Sync and the list model report through Invoke on this screen, also while it is not
        /// shown, so it needs a window handle before it is first shown and again each time it has
        /// closed (the desktop framework destroys a dialog's window then).
        /// </summary>
        public void KeepHandle() {
            // Creates the handle only when none exists, so repeated calls are harmless.
            if(!IsHandleCreated)
                CreateHandle();
        }

        /// <summary>Set sync status error</summary>
        public void SetSyncStatusErrorText(String error) {
            // The status bar's Invoke methods take care of the thread change, so these setters can
            // be called from the sync code directly.
            statusBar.InvokeSetStatusErrorText(error);
        }
        /// <summary>Set sync status text</summary>
        public void SetSyncStatusText(String status) {
            statusBar.InvokeSetStatusText(status);
        }
        /// <summary>Set sync progress</summary>
        public void SetSyncProgress(float progress) {
            statusBar.InvokeSetProgress(progress);
            // Any progress of 1.0 or more counts as the end of the sync. For example, 1.0 also
            // runs InvokeSyncFinished, while 0.99 only moves the bar.
            if(progress >= 1.0f)
                InvokeSyncFinished();
        }

        #region Designer

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing) {
            // components owns the InputPanel sip, so it is disposed here as well.
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout on a 240-pixel-wide client area: header at the top, status bar at y 25, state
        /// labels at y 45, filter and sort at about y 65. The list runs from y 88 to the bottom,
        /// 294 - 88 = 206 pixels, and is anchored on all sides so it grows with the form.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.mnuMain = new System.Windows.Forms.MainMenu();
            this.mnuBack = new System.Windows.Forms.MenuItem();
            this.mnuSync = new System.Windows.Forms.MenuItem();
            this.senseListCtrl = new org.hs.ui.HList();
            this.mnuListContext = new System.Windows.Forms.ContextMenu();
            this.mnuEdit = new System.Windows.Forms.MenuItem();
            this.mnuMarkAsRead = new System.Windows.Forms.MenuItem();
            this.mnuShowTextMore = new System.Windows.Forms.MenuItem();
            this.mnuShowTextLess = new System.Windows.Forms.MenuItem();
            this.mnuOpenInExternalBrowser = new System.Windows.Forms.MenuItem();
            this.menuMarkForDownload = new System.Windows.Forms.MenuItem();
            this.lblRead = new System.Windows.Forms.LinkLabel();
            this.lblNew = new System.Windows.Forms.LinkLabel();
            this.cmbSortType = new StedySoft.SenseSDK.SenseComboControl();
            this.txtFilter = new StedySoft.SenseSDK.SenseTextboxControl();
            this.header = new StedySoft.SenseSDK.SenseHeaderControl();
            this.lblAll = new System.Windows.Forms.LinkLabel();
            this.statusBar = new org.hs.ui.SenseProgressbar();
            this.sip = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuBack);
            this.mnuMain.MenuItems.Add(this.mnuSync);
            // 
            // mnuBack
            // 
            this.mnuBack.Text = "Back";
            this.mnuBack.Click += new System.EventHandler(this.mnuBack_Click);
            // 
            // mnuSync
            // 
            this.mnuSync.Text = "Sync";
            this.mnuSync.Click += new System.EventHandler(this.mnuSync_Click);
            // 
            // senseListCtrl
            // 
            this.senseListCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.senseListCtrl.Location = new System.Drawing.Point(0, 88);
            this.senseListCtrl.Name = "senseListCtrl";
            this.senseListCtrl.Size = new System.Drawing.Size(240, 206);
            this.senseListCtrl.TabIndex = 9;
            // 
            // mnuListContext
            // 
            this.mnuListContext.MenuItems.Add(this.mnuEdit);
            this.mnuListContext.MenuItems.Add(this.mnuMarkAsRead);
            this.mnuListContext.MenuItems.Add(this.mnuShowTextMore);
            this.mnuListContext.MenuItems.Add(this.mnuShowTextLess);
            this.mnuListContext.MenuItems.Add(this.mnuOpenInExternalBrowser);
            this.mnuListContext.MenuItems.Add(this.menuMarkForDownload);
            this.mnuListContext.Popup += new System.EventHandler(this.mnuListContext_Popup);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Text = "Edit";
            this.mnuEdit.Click += new System.EventHandler(this.menuEdit_Click);
            // 
            // mnuMarkAsRead
            // 
            this.mnuMarkAsRead.Text = "Mark as read";
            this.mnuMarkAsRead.Click += new System.EventHandler(this.mnuMarkAsRead_Click);
            // 
            // mnuShowTextMore
            // 
            this.mnuShowTextMore.Text = "Open Text : More";
            this.mnuShowTextMore.Click += new System.EventHandler(this.mnuShowTextMore_Click);
            // 
            // mnuShowTextLess
            // 
            this.mnuShowTextLess.Text = "Open Text : Less";
            this.mnuShowTextLess.Click += new System.EventHandler(this.mnuShowTextLess_Click);
            // 
            // mnuOpenInExternalBrowser
            // 
            this.mnuOpenInExternalBrowser.Text = "Open in external browser";
            this.mnuOpenInExternalBrowser.Click += new System.EventHandler(this.mnuOpenInExternalBrowser_Click);
            // 
            // menuMarkForDownload
            // 
            this.menuMarkForDownload.Text = "Mark for download";
            this.menuMarkForDownload.Click += new System.EventHandler(this.menuMarkForDownload_Click);
            // 
            // lblRead
            // 
            this.lblRead.Location = new System.Drawing.Point(45, 45);
            this.lblRead.Name = "lblRead";
            this.lblRead.Size = new System.Drawing.Size(42, 14);
            this.lblRead.TabIndex = 2;
            this.lblRead.Text = "Read";
            this.lblRead.Click += new System.EventHandler(this.lblRead_Click);
            // 
            // lblNew
            // 
            this.lblNew.Location = new System.Drawing.Point(3, 45);
            this.lblNew.Name = "lblNew";
            this.lblNew.Size = new System.Drawing.Size(36, 14);
            this.lblNew.TabIndex = 4;
            this.lblNew.Text = "New";
            this.lblNew.Click += new System.EventHandler(this.lblNew_Click);
            // 
            // cmbSortType
            // 
            this.cmbSortType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSortType.Location = new System.Drawing.Point(160, 63);
            this.cmbSortType.MaxDropdowns = 4;
            this.cmbSortType.Name = "cmbSortType";
            this.cmbSortType.Size = new System.Drawing.Size(80, 28);
            this.cmbSortType.TabIndex = 8;
            this.cmbSortType.OnSelectedIndexChanged += new StedySoft.SenseSDK.SenseComboControl.SelectedIndexChangedEventHandler(this.cmbSortType_OnSelectedIndexChanged);
            // 
            // txtFilter
            // 
            this.txtFilter.AcceptsReturn = false;
            this.txtFilter.AcceptsTab = false;
            this.txtFilter.HideSelection = true;
            this.txtFilter.Location = new System.Drawing.Point(3, 65);
            this.txtFilter.MaxLength = 32767;
            this.txtFilter.Multiline = false;
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.PasswordChar = '\0';
            this.txtFilter.ReadOnly = false;
            this.txtFilter.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtFilter.Size = new System.Drawing.Size(155, 26);
            this.txtFilter.TabIndex = 6;
            this.txtFilter.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtFilter.WordWrap = false;
            this.txtFilter.TextChanged += new System.EventHandler(this.txtFilter_TextChanged);
            // 
            // header
            // 
            this.header.BackColor = System.Drawing.SystemColors.HotTrack;
            this.header.Dock = System.Windows.Forms.DockStyle.Top;
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(240, 26);
            this.header.TabIndex = 0;
            // 
            // lblAll
            // 
            this.lblAll.Location = new System.Drawing.Point(93, 45);
            this.lblAll.Name = "lblAll";
            this.lblAll.Size = new System.Drawing.Size(42, 14);
            this.lblAll.TabIndex = 7;
            this.lblAll.Text = "All";
            this.lblAll.Click += new System.EventHandler(this.lblAll_Click);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 25);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(240, 20);
            this.statusBar.TabIndex = 9;
            // 
            // ReadingListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(239, 235, 239);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.lblAll);
            this.Controls.Add(this.header);
            this.Controls.Add(this.lblNew);
            this.Controls.Add(this.cmbSortType);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.lblRead);
            this.Controls.Add(this.senseListCtrl);
            this.Controls.Add(this.statusBar);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mnuMain;
            this.Name = "ReadingListForm";
            this.Text = "Reading List";
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.Load += new System.EventHandler(this.ReadingListForm_Load);
            this.ResumeLayout(false);
        }
        #endregion

        #region Misc
        /// <summary>
        /// Created in the constructor once statusBar exists, and registered with the model there.
        /// </summary>
        private StatusUpdater statusUpdater;
        /// <summary>
        /// Routes each of the model's four notifications to UpdateStatus, whatever rows it reports.
        /// </summary>
        private class StatusUpdater : org.hs.ui.HListModelListener {
            private org.hs.ui.SenseProgressbar statusbar;
            private LateReaderApp lateReader;
            private org.hs.ui.HListModel model;
            public StatusUpdater(LateReaderApp lateReader, org.hs.ui.SenseProgressbar statusbar, org.hs.ui.HListModel model) {
                this.lateReader = lateReader;
                this.statusbar = statusbar;
                this.model = model;
            }

            private void UpdateStatus() {
                // Skipped during a sync so the sync's own status text stays visible. Otherwise, 12
                // visible rows show as "Displaying 12 items".
                if(!lateReader.IsSyncing)
                    statusbar.InvokeSetStatusText("Displaying " + model.GetRowCount() + " items");
            }

            public void DataChanged() {
                UpdateStatus();
            }

            public void RowsInserted(int position, int count) {
                UpdateStatus();
            }

            public void RowsDeleted(int position, int count) {
                UpdateStatus();
            }

            public void RowsChanged(int position, int count) {
               UpdateStatus();
            }
        }
        #endregion
        #endregion
    }
}
