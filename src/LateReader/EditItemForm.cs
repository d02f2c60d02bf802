/*
 * Shows one reading-list item in a scrolling list of labelled text boxes and returns the user's
 * edits to the caller. The caller passes the item to SetCurrentRILItem, then shows the form. On
 * Load, the form builds editable Title and Tags fields and read-only URL and time fields from that
 * item. OK or Cancel records which menu was chosen and closes the form. Afterwards, the caller
 * reads IsCancelled and, if the user pressed OK, calls GetItemFromGUI.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using StedySoft.SenseSDK;

namespace LateReader
{
	public class EditItemForm : Form
	{
		private MainMenu mnuMain;
		private SenseListControl senseListCtrl;
		private SenseHeaderControl header;
		private MenuItem mnuOK;
		private MenuItem mnuCancel;
		private System.ComponentModel.IContainer components;
		private InputPanel sip;
		
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuOK = new System.Windows.Forms.MenuItem();
			this.mnuCancel = new System.Windows.Forms.MenuItem();
			this.senseListCtrl = new StedySoft.SenseSDK.SenseListControl();
			this.header = new StedySoft.SenseSDK.SenseHeaderControl();
			this.sip = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
			this.SuspendLayout();
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.Add(this.mnuOK);
			this.mnuMain.MenuItems.Add(this.mnuCancel);
			// 
			// mnuOK
			// 
			this.mnuOK.Text = "OK";
			this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
			// 
			// mnuCancel
			// 
			this.mnuCancel.Text = "Cancel";
			this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
			// 
			// senseListCtrl
			// 
			this.senseListCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			            | System.Windows.Forms.AnchorStyles.Left)));
			this.senseListCtrl.FocusedItem = null;
			this.senseListCtrl.IsSecondaryScrollType = false;
			this.senseListCtrl.Location = new System.Drawing.Point(0, 25);
			this.senseListCtrl.MinimumMovement = 15;
			this.senseListCtrl.Name = "senseListCtrl";
			this.senseListCtrl.ShowScrollIndicator = false;
			this.senseListCtrl.Size = new System.Drawing.Size(240, 243);
			this.senseListCtrl.Springback = 0.35F;
			this.senseListCtrl.TabIndex = 1;
			this.senseListCtrl.ThreadSleep = 100;
			this.senseListCtrl.TopIndex = 0;
			this.senseListCtrl.Velocity = 0.65F;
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
			// EditItemForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.header);
			this.Controls.Add(this.senseListCtrl);
			this.Menu = this.mnuMain;
			this.Name = "EditItemForm";
			this.Text = "Edit Item";
			this.Load += new System.EventHandler(this.EditItemForm_Load);
			this.ResumeLayout(false);
		}
		
		private StedySoft.SenseSDK.SensePanelTextboxItem txtTitle;
		private StedySoft.SenseSDK.SensePanelTextboxItem txtTags;
		private RILItem item;
		private LateReaderApp lateReader;
		/// <summary>
		/// Set only by the two menu handlers, so it holds the last menu choice made on this form
		/// instance.
		/// </summary>
		private bool isCancelled;
		
		public bool IsCancelled
		{
			get{
				return isCancelled;
			}
		}
		
		public EditItemForm(LateReaderApp lateReader)
		{
			this.lateReader = lateReader;
			InitializeComponent();
		}
		
		public void SetCurrentRILItem(RILItem item)
		{
			// Only stored here; Load reads it, so it must be set before the form is shown.
			this.item = item;
		}
		
		private void mnuOK_Click(object sender, EventArgs e)
		{
			isCancelled = false;
			this.Close();
		}
		
		private void mnuCancel_Click(object sender, EventArgs e)
		{
			isCancelled = true;
			this.Close();
		}
		
		private void EditItemForm_Load(object sender, EventArgs e)
		{
			this.senseListCtrl.BeginUpdate();
			header.Text = "Edit Item";
			// The list is scrolled back to its first entry and then cleared, so each Load rebuilds
			// all five fields from the current item.
			if (senseListCtrl.Count>0)
			{
				senseListCtrl.ScrollIntoView(senseListCtrl[0]);
			}
			senseListCtrl.Clear();
			
			// Add stuff to list control
			
			// Add title text field
			txtTitle = new SensePanelTextboxItem();
			txtTitle.LabelText = "Title";
			txtTitle.Name = "Title";
			// A null title or tag leaves the new text box at its default text.
			if (item.Title != null)
				txtTitle.Text = item.Title;
			senseListCtrl.AddItem(txtTitle);
			
			// Add tags text field
			txtTags = new SensePanelTextboxItem();
			txtTags.LabelText = "Tags";
			txtTags.Name = "Tags";
			if (item.Tags != null)
				txtTags.Text = item.Tags;
			senseListCtrl.AddItem(txtTags);
			
			// Add url text field
			SensePanelTextboxItem txtURL = new SensePanelTextboxItem();
			txtURL.LabelText = "URL";
			txtURL.Name = "URL";
			// The URL and time fields are disabled and GetItemFromGUI never reads them, so they
			// are display only.
			txtURL.Enabled = false;
			txtURL.Text = item.URL;
			senseListCtrl.AddItem(txtURL);
			
			// Add time added text field
			SensePanelTextboxItem txtTimeAdded = new SensePanelTextboxItem();
			txtTimeAdded.LabelText = "TimeAdded";
			txtTimeAdded.Name = "TimeAdded";
			txtTimeAdded.Enabled = false;
			txtTimeAdded.Text = FormatUnixTimeString(item.TimeAdded);
			senseListCtrl.AddItem(txtTimeAdded);
			
			// Add time updated text field
			SensePanelTextboxItem txtTimeUpdated = new SensePanelTextboxItem();
			txtTimeUpdated.LabelText = "TimeUpdated";
			txtTimeUpdated.Name = "TimeUpdated";
			txtTimeUpdated.Enabled = false;
			txtTimeUpdated.Text = FormatUnixTimeString(item.TimeUpdated);
			senseListCtrl.AddItem(txtTimeUpdated);
			
			senseListCtrl.Velocity = 0.65f;
			
			// Enable stedy sip it helps
			SIP.Enable(this.senseListCtrl.Handle);
			
			this.senseListCtrl.EndUpdate();
		}
		
		/// <summary>
		/// Treats the string as seconds after midnight 1 January 1970, with no time zone
		/// conversion; "86400" gives 2 January 1970 at 00:00:00. Int64.Parse throws on null or
		/// non-numeric text.
		/// </summary>
		private string FormatUnixTimeString(string unixTimeString)
		{
			long unixTime = Int64.Parse(unixTimeString);
			System.DateTime date = new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(unixTime);
			return date.ToLongDateString() + " " + date.ToLongTimeString();
		}
		
		/// <summary>
		/// Fills only Title and Tags. It needs Load to have run first, since the two text boxes are
		/// created there.
		/// </summary>
		public RILItem GetItemFromGUI()
		{
			RILItem editedRILItem = new RILItem();
			
			// Get title
			editedRILItem.Title = txtTitle.Text;
			
			// Get tags
			editedRILItem.Tags = txtTags.Text;
			
			return editedRILItem;
		}
	}
}
