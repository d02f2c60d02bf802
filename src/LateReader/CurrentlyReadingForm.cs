/*
 * Shows one reading-list item's page text in an HTML view and lets the reader page through it,
 * change font size and color scheme, switch between the Less and More versions, reload, edit or
 * open the item in a browser. displayItem fills the view and copies the app's font size, scroller
 * type and colors into the control. The item actions go back through the LateReaderApp instance,
 * which holds the current item and the settings. The form itself keeps only a less/more flag and a
 * day-color flag, which the context menu reads each time it opens to set its labels and font check
 * marks.
 */
using System;
using System.Windows.Forms;
using org.hs.ui.html;
using org.hs.ui;
using org.hs.ui.physics;

namespace LateReader {

    /// <summary>
    /// Displays the full text of a page.
    /// </summary>
    public class CurrentlyReadingForm : Form {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mnuMain;
        private org.hs.ui.html.SimpleHTMLControl htmlDisplay;
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.MenuItem mnuFontSize;
        private System.Windows.Forms.MenuItem mnuFontTiny;
        private System.Windows.Forms.MenuItem mnuFontSmall;
        private System.Windows.Forms.MenuItem mnuFontNormal;
        private System.Windows.Forms.MenuItem mnuFontLarge;
        private System.Windows.Forms.MenuItem mnuFontHuge;
        private System.Windows.Forms.MenuItem mnuShowMoreLess;
        private System.Windows.Forms.MenuItem mnuShowFullInExternalBrowser;
        private System.Windows.Forms.MenuItem mnuShareVia;
        private System.Windows.Forms.MenuItem mnuShareViaEmail;
        private System.Windows.Forms.MenuItem mnuShareViaFacebook;
        private System.Windows.Forms.MenuItem mnuShareViaTwitter;
        private System.Windows.Forms.MenuItem mnuUpdatePageText;
        private System.Windows.Forms.MenuItem mnuEdit;
        private System.Windows.Forms.MenuItem mnuUseDayNightColors;
        private System.Windows.Forms.MenuItem mnuSeparator;
        private System.Windows.Forms.MenuItem mnuBack;
        private System.Windows.Forms.MenuItem mnuScrollTop;

        /// <summary>
        /// Application object holding the currently reading item, the display font size and the
        /// settings; the menu handlers pass their item actions to it.
        /// </summary>
        private LateReaderApp lateReader;

        /// <summary>
        /// Which version of the page is shown; only displayItem sets it, and the More/Less menu
        /// item and Update both read it.
        /// </summary>
        private bool isLessMode;

        private bool isDayColorsUsed;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
               if (components != null) {
                  components.Dispose();
               };
            }
            // always call base.Dispose(disposing), even if false!
            base.Dispose(disposing);
        }
        
       ///<summary>
       ///Constructor, simple component init.
       ///</summary> 
       public CurrentlyReadingForm(LateReaderApp lateReader) {
          this.lateReader = lateReader;
          InitializeComponent();
       }

        
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.htmlDisplay = new org.hs.ui.html.SimpleHTMLControl();
            this.mnuUseDayNightColors = new System.Windows.Forms.MenuItem();
            this.mnuFontSize = new System.Windows.Forms.MenuItem();
            this.mnuFontTiny = new System.Windows.Forms.MenuItem();
            this.mnuFontSmall = new System.Windows.Forms.MenuItem();
            this.mnuFontNormal = new System.Windows.Forms.MenuItem();
            this.mnuFontLarge = new System.Windows.Forms.MenuItem();
            this.mnuFontHuge = new System.Windows.Forms.MenuItem();
            this.mnuShowMoreLess = new System.Windows.Forms.MenuItem();
            this.mnuShowFullInExternalBrowser = new System.Windows.Forms.MenuItem();
            this.mnuShareVia = new System.Windows.Forms.MenuItem();
            this.mnuShareViaEmail = new System.Windows.Forms.MenuItem();
            this.mnuShareViaFacebook = new System.Windows.Forms.MenuItem();
            this.mnuShareViaTwitter = new System.Windows.Forms.MenuItem();
            this.mnuUpdatePageText = new System.Windows.Forms.MenuItem();
            this.mnuEdit = new System.Windows.Forms.MenuItem();
            this.mnuSeparator = new System.Windows.Forms.MenuItem();
            this.mnuBack = new System.Windows.Forms.MenuItem();
            this.mnuScrollTop = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.Add(this.mnuUseDayNightColors);
            this.contextMenu.MenuItems.Add(this.mnuFontSize);
            this.contextMenu.MenuItems.Add(this.mnuShowMoreLess);
            this.contextMenu.MenuItems.Add(this.mnuShowFullInExternalBrowser);
            this.contextMenu.MenuItems.Add(this.mnuShareVia);
            this.contextMenu.MenuItems.Add(this.mnuUpdatePageText);
            this.contextMenu.MenuItems.Add(this.mnuEdit);
            this.contextMenu.MenuItems.Add(this.mnuSeparator);
            this.contextMenu.MenuItems.Add(this.mnuBack);
            this.contextMenu.MenuItems.Add(this.mnuScrollTop);
            this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
            // 
            // htmlDisplay
            // 
            this.htmlDisplay.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.htmlDisplay.Location = new System.Drawing.Point(0, 0);
            this.htmlDisplay.Name = "htmlDisplay";
            this.htmlDisplay.PopupMenu = this.contextMenu;
            this.htmlDisplay.Size = new System.Drawing.Size(240, 294);
            this.htmlDisplay.TabIndex = 0;
            this.htmlDisplay.Text = "simpleHTMLControl1";
            this.htmlDisplay.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CurrentlyReadingForm_KeyDown);
            // 
            // mnuUseDayNightColors
            // 
            this.mnuUseDayNightColors.Text = "Use day colors";
            this.mnuUseDayNightColors.Click += new System.EventHandler(this.mnuUseDayNightColors_Click);
            // 
            // mnuFontSize
            // 
            this.mnuFontSize.MenuItems.Add(this.mnuFontTiny);
            this.mnuFontSize.MenuItems.Add(this.mnuFontSmall);
            this.mnuFontSize.MenuItems.Add(this.mnuFontNormal);
            this.mnuFontSize.MenuItems.Add(this.mnuFontLarge);
            this.mnuFontSize.MenuItems.Add(this.mnuFontHuge);
            this.mnuFontSize.Text = "Font size";
            // 
            // mnuFontTiny
            // 
            this.mnuFontTiny.Text = "Tiny";
            this.mnuFontTiny.Click += new System.EventHandler(this.mnuFontTiny_Click);
            // 
            // mnuFontSmall
            // 
            this.mnuFontSmall.Text = "Small";
            this.mnuFontSmall.Click += new System.EventHandler(this.mnuFontSmall_Click);
            // 
            // mnuFontNormal
            // 
            this.mnuFontNormal.Checked = true;
            this.mnuFontNormal.Text = "Normal";
            this.mnuFontNormal.Click += new System.EventHandler(this.mnuFontNormal_Click);
            // 
            // mnuFontLarge
            // 
            this.mnuFontLarge.Text = "Large";
            this.mnuFontLarge.Click += new System.EventHandler(this.mnuFontLarge_Click);
            // 
            // mnuFontHuge
            // 
            this.mnuFontHuge.Text = "Huge";
            this.mnuFontHuge.Click += new System.EventHandler(this.mnuFontHuge_Click);
            // 
            // mnuShowMoreLess
            // 
            this.mnuShowMoreLess.Text = "Show More/Less";
            this.mnuShowMoreLess.Click += new System.EventHandler(this.mnuShowMoreLess_Click);
            // 
            // mnuShowFullInExternalBrowser
            // 
            this.mnuShowFullInExternalBrowser.Text = "Show Full in browser";
            this.mnuShowFullInExternalBrowser.Click += new System.EventHandler(this.mnuShowFullInExternalBrowser_Click);
            // 
            // mnuShareVia
            // 
            this.mnuShareVia.MenuItems.Add(this.mnuShareViaEmail);
            this.mnuShareVia.MenuItems.Add(this.mnuShareViaFacebook);
            this.mnuShareVia.MenuItems.Add(this.mnuShareViaTwitter);
            this.mnuShareVia.Text = "Share via";
            // 
            // mnuShareViaEmail
            // 
            this.mnuShareViaEmail.Enabled = false;
            this.mnuShareViaEmail.Text = "e-mail";
            // 
            // mnuShareViaFacebook
            // 
            this.mnuShareViaFacebook.Enabled = false;
            this.mnuShareViaFacebook.Text = "Facebook";
            // 
            // mnuShareViaTwitter
            // 
            this.mnuShareViaTwitter.Enabled = false;
            this.mnuShareViaTwitter.Text = "Twitter";
            // 
            // mnuUpdatePageText
            // 
            this.mnuUpdatePageText.Text = "Update (Download again)";
            this.mnuUpdatePageText.Click += new System.EventHandler(this.mnuUpdatePageText_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Text = "Edit";
            this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
            // 
            // mnuSeparator
            // 
            this.mnuSeparator.Text = "-";
            // 
            // mnuBack
            // 
            this.mnuBack.Text = "Back";
            this.mnuBack.Click += new System.EventHandler(this.mnuBack_Click);
            // 
            // mnuScrollTop
            // 
            this.mnuScrollTop.Text = "Top";
            this.mnuScrollTop.Click += new System.EventHandler(this.mnuScrollTop_Click);
            // 
            // CurrentlyReadingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.htmlDisplay);
            this.Name = "CurrentlyReadingForm";
            this.Text = "Currently Reading";
            this.Load += new System.EventHandler(this.CurrentlyReadingForm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Sets the item to display.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="pageText">The text of the item.</param>
        /// <param name="isLessMode">Flag whether the display is in less mode. IsLessMode instructs the HTMLView
        /// to cut off content with images.</param>
        public void displayItem(RILItem item, RILPageText pageText, bool isLessMode) {
            // Stored so the popup label, Update and More/Less later act on the same mode as the
            // text now shown.
            this.isLessMode = isLessMode;

            // The page text goes to the control as is, while the title goes through
            // DecodeHTMLEntities so entity escapes show as their characters.
            htmlDisplay.DocumentText = pageText.Text;
            htmlDisplay.Title = Document.DecodeHTMLEntities(item.Title);
            // The message names the current mode and suggests the other; isLessMode true gives
            // "Less view does not contain any text, you should better try More view or ...".
            htmlDisplay.EmptyPageMessage = GetEmptyPageMessage(isLessMode);

            htmlDisplay.DisplayFontSize = lateReader.DisplayFontSize;
            // A new scroller is built on every call, so a changed scrolling setting takes effect
            // the next time an item is displayed.
            htmlDisplay.Scroller = createScroller(lateReader.Settings.ScrollingType);
            // This flag only drives the menu label. mnuUseDayNightColors_Click keeps it in step
            // with the application setting.
            isDayColorsUsed = lateReader.Settings.IsDayColorsUsed;
            htmlDisplay.SetColors(lateReader.Settings.GetActiveFontColor(), lateReader.Settings.GetActiveBgColor());

        }

        /// <summary>
        /// Only KINETIC_SCROLLING gives a KineticScroller; every other ScrollingTypeType value gets
        /// a SimplePageScroller.
        /// </summary>
        private Scroller createScroller(ScrollingTypeType scrollingType) {
            Scroller scroller;
            if (scrollingType == ScrollingTypeType.KINETIC_SCROLLING) {
                scroller = new KineticScroller();
            } else {
                scroller = new SimplePageScroller();
            }
            return scroller;
        }
        
        /// <summary>
        /// Handles down and up arrow keys.
        /// </summary>
        private void CurrentlyReadingForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {

            
            // This handler is wired to htmlDisplay.KeyDown in InitializeComponent, so it sees keys
            // only while the HTML control receives them.
            if (e.KeyCode ==  System.Windows.Forms.Keys.Up) {
                htmlDisplay.GotoPrevPage();
            }
            
            
            if (e.KeyCode == System.Windows.Forms.Keys.Down) {
                htmlDisplay.GotoNextPage();
            }

            //Enter now toggles the fullscreen mode on keypress.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter) {
                ToggleFullscreen();
            }
        }

        private void ToggleFullscreen() {
            // Clears the form's main menu and redraws the form at once.
            base.Menu = null;
            this.Refresh();
        }

        private string GetEmptyPageMessage(bool isLessMode) {
            string currentMode = isLessMode ? "Less" : "More";
            string otherMode = isLessMode ? "More" : "Less";

            return currentMode + " view does not contain any text, you should better try " + otherMode + " view or " +
                "view the full page in an external browser.";
        }

        private void contextMenu_Popup(object sender, EventArgs e) {
            // The labels name the action, not the state: in Less mode the item reads "Show More".
            mnuShowMoreLess.Text = isLessMode ? "Show More" : "Show Less";

            mnuUseDayNightColors.Text = isDayColorsUsed ? "Use night colors" : "Use day colors";

            // Exactly one font entry ends up checked; NORMAL and any unlisted value take the
            // default branch, which checks Normal.
            switch (htmlDisplay.DisplayFontSize) {
                case FontSizeType.TINY:
                    mnuFontTiny.Checked = true;
                    mnuFontSmall.Checked = false;
                    mnuFontNormal.Checked = false;
                    mnuFontLarge.Checked = false;
                    mnuFontHuge.Checked = false;
                    break;
                case FontSizeType.SMALL:
                    mnuFontTiny.Checked = false;
                    mnuFontSmall.Checked = true;
                    mnuFontNormal.Checked = false;
                    mnuFontLarge.Checked = false;
                    mnuFontHuge.Checked = false;
                    break;
                case FontSizeType.LARGE:
                    mnuFontTiny.Checked = false;
                    mnuFontSmall.Checked = false;
                    mnuFontNormal.Checked = false;
                    mnuFontLarge.Checked = true;
                    mnuFontHuge.Checked = false;
                    break;
                case FontSizeType.HUGE:
                    mnuFontTiny.Checked = false;
                    mnuFontSmall.Checked = false;
                    mnuFontNormal.Checked = false;
                    mnuFontLarge.Checked = false;
                    mnuFontHuge.Checked = true;
                    break;
                default:
                    mnuFontTiny.Checked = false;
                    mnuFontSmall.Checked = false;
                    mnuFontNormal.Checked = true;
                    mnuFontLarge.Checked = false;
                    mnuFontHuge.Checked = false;
                    break;
            }
        }

        private void mnuShowFullInExternalBrowser_Click(object sender, System.EventArgs e) {
            lateReader.ShowItemInExternalBrowser(lateReader.CurrentlyReadingItem);
        }

        private void mnuUpdatePageText_Click(object sender, System.EventArgs e) {
            // The page text is updated first so that the following ShowPageText displays the fresh
            // download in the same mode.
            lateReader.UpdatePageText(lateReader.CurrentlyReadingItem, isLessMode, true);
            lateReader.ShowPageText(lateReader.CurrentlyReadingItem, isLessMode);
        }

        private void mnuFontTiny_Click(object sender, System.EventArgs e) {
            SetFont(FontSizeType.TINY);
        }

        /// <summary>
        /// The size is written to the app so that later displayItem calls reuse it, then to the
        /// control for the page on screen.
        /// </summary>
        private void SetFont(FontSizeType fontSizeType) {
            lateReader.DisplayFontSize = fontSizeType;
            htmlDisplay.DisplayFontSize = fontSizeType;
        }

        private void mnuFontSmall_Click(object sender, System.EventArgs e) {
            SetFont(FontSizeType.SMALL);
        }

        private void mnuFontNormal_Click(object sender, System.EventArgs e) {
            SetFont(FontSizeType.NORMAL);
        }

        private void mnuFontLarge_Click(object sender, System.EventArgs e) {
            SetFont(FontSizeType.LARGE);
        }

        private void mnuFontHuge_Click(object sender, System.EventArgs e) {
            SetFont(FontSizeType.HUGE);
        }

        private void mnuShowMoreLess_Click(object sender, System.EventArgs e) {
            // Asks the app for the opposite mode; the isLessMode field changes only when
            // displayItem runs again, not here.
            lateReader.ShowPageText(lateReader.CurrentlyReadingItem, !isLessMode);
        }

        private void CurrentlyReadingForm_Load(object sender, System.EventArgs e) {
            // The handler detaches itself on the first load and does nothing else.
            this.Load -= new System.EventHandler(CurrentlyReadingForm_Load);
        }

        private void mnuEdit_Click(object sender, System.EventArgs e) {
            lateReader.ShowEditItemForm(lateReader.CurrentlyReadingItem);
        }

        private void mnuUseDayNightColors_Click(object sender, EventArgs e) {
            // The app switches its scheme first so that GetActiveFontColor and GetActiveBgColor
            // below return the new pair; the local flag is flipped to keep the popup label in
            // step.
            lateReader.ToggleColorScheme();
            isDayColorsUsed = !isDayColorsUsed;
            htmlDisplay.SetColors(lateReader.Settings.GetActiveFontColor(), lateReader.Settings.GetActiveBgColor());
        }

        private void mnuScrollTop_Click(object sender, EventArgs e) {
            // Scrolls the HTML view back to its origin.
            htmlDisplay.Scroll(0, 0);
        }

        private void mnuBack_Click(object sender, EventArgs e) {
            // Closes this form.
            this.Close();
        }

    }
}
