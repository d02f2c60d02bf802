/*
 * Main screen: a header, three list entries built on Load (reading list, current item, archive)
 * and a row of buttons, each click handed to LateReaderApp. Each activation refreshes the entries'
 * secondary text from the app. On the first activation the app's first-usage check runs first, and
 * a failed check skips that refresh. The update methods find the entries by index, so they depend
 * on the order Load adds them in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using StedySoft.SenseSDK;

namespace LateReader
{
	public class LateReaderMainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.Label lblSubtitle;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnSettings;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Panel pnlHeader;
		private StedySoft.SenseSDK.SenseListControl senseListCtrl;
		private System.Windows.Forms.PictureBox picHeader;
		private System.Windows.Forms.Button btnExit;

		/// <summary>
		/// InitializeComponent loads the header image through this object, so it must be set first.
		/// </summary>
		private LateReaderApp lateReader;
		/// <summary>
		/// True until the first activation, which runs the first-usage check.
		/// </summary>
		private bool isFirstTime;

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#endregion

		#region Windows Forms Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LateReaderMainForm));
			this.lblSubtitle = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnSettings = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.pnlHeader = new System.Windows.Forms.Panel();
			this.picHeader = new System.Windows.Forms.PictureBox();
			this.senseListCtrl = new StedySoft.SenseSDK.SenseListControl();
			this.pnlButtons.SuspendLayout();
			this.pnlHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblSubtitle
			// 
			this.lblSubtitle.ForeColor = System.Drawing.Color.LightSalmon;
			this.lblSubtitle.Location = new System.Drawing.Point(40, 50);
			this.lblSubtitle.Name = "lblSubtitle";
			this.lblSubtitle.Size = new System.Drawing.Size(133, 18);
			this.lblSubtitle.Text = "Read It Later for WM";
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Regular);
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(224)))), ((System.Int32)(((System.Byte)(224)))), ((System.Int32)(((System.Byte)(224)))));
			this.lblTitle.Location = new System.Drawing.Point(8, 5);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(217, 46);
			this.lblTitle.Text = "Late Reader";
			// 
			// pnlButtons
			// 
			this.pnlButtons.BackColor = System.Drawing.Color.DimGray;
			this.pnlButtons.Controls.Add(this.btnExit);
			this.pnlButtons.Controls.Add(this.btnHelp);
			this.pnlButtons.Controls.Add(this.btnSettings);
			this.pnlButtons.Controls.Add(this.btnAdd);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 263);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(240, 57);
			// 
			// btnExit
			// 
			this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnExit.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))));
			this.btnExit.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.btnExit.ForeColor = System.Drawing.Color.Gainsboro;
			this.btnExit.Location = new System.Drawing.Point(184, 6);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(53, 48);
			this.btnExit.TabIndex = 3;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((((
				System.Windows.Forms.AnchorStyles.Top 
				| System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnHelp.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))));
			this.btnHelp.Enabled = false;
			this.btnHelp.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.btnHelp.ForeColor = System.Drawing.Color.Gainsboro;
			this.btnHelp.Location = new System.Drawing.Point(124, 6);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(53, 48);
			this.btnHelp.TabIndex = 2;
			this.btnHelp.Text = "Help";
			// 
			// btnSettings
			// 
			this.btnSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.btnSettings.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))));
			this.btnSettings.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.btnSettings.ForeColor = System.Drawing.Color.Gainsboro;
			this.btnSettings.Location = new System.Drawing.Point(64, 6);
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.Size = new System.Drawing.Size(53, 48);
			this.btnSettings.TabIndex = 1;
			this.btnSettings.Text = "Settings";
			this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.btnAdd.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))));
			this.btnAdd.Enabled = false;
			this.btnAdd.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.btnAdd.ForeColor = System.Drawing.Color.Gainsboro;
			this.btnAdd.Location = new System.Drawing.Point(4, 6);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(53, 48);
			this.btnAdd.TabIndex = 0;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// pnlHeader
			// 
			this.pnlHeader.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))));
			this.pnlHeader.Controls.Add(this.picHeader);
			this.pnlHeader.Controls.Add(this.lblSubtitle);
			this.pnlHeader.Controls.Add(this.lblTitle);
			this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHeader.Location = new System.Drawing.Point(0, 0);
			this.pnlHeader.Name = "pnlHeader";
			this.pnlHeader.Size = new System.Drawing.Size(240, 78);
			// 
			// picHeader
			// 
			this.picHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picHeader.Image = lateReader.LoadImageResource("header.jpg");
			this.picHeader.Location = new System.Drawing.Point(0, 0);
			this.picHeader.Name = "picHeader";
			this.picHeader.Size = new System.Drawing.Size(240, 78);
			this.picHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// senseListCtrl
			// 
			this.senseListCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.senseListCtrl.FocusedItem = null;
			this.senseListCtrl.IsSecondaryScrollType = false;
			this.senseListCtrl.Location = new System.Drawing.Point(0, 78);
			this.senseListCtrl.MinimumMovement = 15;
			this.senseListCtrl.Name = "senseListCtrl";
			this.senseListCtrl.ShowScrollIndicator = false;
			this.senseListCtrl.Size = new System.Drawing.Size(240, 185);
			this.senseListCtrl.Springback = 0.35F;
			this.senseListCtrl.TabIndex = 1;
			this.senseListCtrl.ThreadSleep = 100;
			this.senseListCtrl.TopIndex = 0;
			this.senseListCtrl.Velocity = 0F;
			// 
			// LateReaderMainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.senseListCtrl);
			this.Controls.Add(this.pnlHeader);
			this.Controls.Add(this.pnlButtons);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "LateReaderMainForm";
			this.Text = "Late Reader beta";
			this.WindowState = System.Windows.Forms.FormWindowState.Normal;
			this.Load += new System.EventHandler(this.LateReaderMainForm_Load);
			this.Activated += new System.EventHandler(this.LateReaderMainForm_Activated);
			this.pnlButtons.ResumeLayout(false);
			this.pnlHeader.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region Methods
		#region Ctor

		public LateReaderMainForm(LateReaderApp lateReader)
		{
			// Assigned before InitializeComponent, which calls lateReader.LoadImageResource.
			this.lateReader = lateReader;

			isFirstTime = true;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		#region Event Handler

		/// <summary>
		/// SensePanelItem click handlers take only the sender.
		/// </summary>
		private void btnReadingList_Click(object sender)
		{
			lateReader.ShowReadingList();
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			lateReader.ShowAddForm();
		}

		private void LateReaderMainForm_Activated(object sender, System.EventArgs e)
		{
			if (isFirstTime)
			{
				isFirstTime = false;

				// A failed check returns without refreshing; later activations still call
				// UpdateInfo.
				if (! lateReader.PerformFirstUsageCheck())
				{
					return;
				}
			}


			UpdateInfo();
		}

		/// <summary>
		/// Shows the current item and the counts of both lists under their entries.
		/// </summary>
		public void UpdateInfo()
		{
			// Sets the secondary text of all three entries, then one Refresh repaints the list.
			UpdateCurrentlyReadingInfo();
			UpdateReadingListInfo();
			UpdateArchiveListInfo();
			senseListCtrl.Refresh();
		}

		private void btnCurrentlyReading_Click(object sender)
		{
			lateReader.ShowCurrentlyReading();
		}

		private void btnReadArchive_Click(object sender)
		{
			lateReader.ShowArchiveList();
		}

		#endregion

		#region Update Methods

		private void LateReaderMainForm_Load(object sender, System.EventArgs e)
		{
			// Unhooked so the entries are added once even if Load fires again.
			this.Load -= new System.EventHandler(this.LateReaderMainForm_Load);
			
			
			senseListCtrl.BeginUpdate();


			SensePanelItem readingList = new SensePanelItem();
			readingList.ButtonAnimation = true;
			readingList.PrimaryText = "Reading List";
			readingList.Name = "Reading List";
			readingList.OnClick += new SensePanelItem.ClickEventHandler(btnReadingList_Click);
			readingList.ShowSeparator = true;
			SensePanelItem CurrentlyReading = new SensePanelItem();
			CurrentlyReading.ButtonAnimation = true;
			CurrentlyReading.PrimaryText = "Currently Reading";
			CurrentlyReading.Name = "Currently Reading";
			CurrentlyReading.OnClick += new SensePanelItem.ClickEventHandler(btnCurrentlyReading_Click);
			CurrentlyReading.ShowSeparator = true;
			SensePanelItem ReadArchieve = new SensePanelItem();
			ReadArchieve.ButtonAnimation = true;
			ReadArchieve.PrimaryText = "Read Archieve";
			ReadArchieve.Name = "Read Archieve";
			ReadArchieve.OnClick += new SensePanelItem.ClickEventHandler(btnReadArchive_Click);
			ReadArchieve.ShowSeparator = true;

			// Each entry is 25 pixels taller than a default SensePanelItem so the secondary text
			// fits.
			int itemHeight = readingList.Height + 25;
			readingList.Height = itemHeight;
			CurrentlyReading.Height = itemHeight;
			ReadArchieve.Height = itemHeight;

			// This order fixes the indexes 0, 1 and 2 that the update methods cast back to
			// SensePanelItem.
			senseListCtrl.AddItem(readingList);
			senseListCtrl.AddItem(CurrentlyReading);
			senseListCtrl.AddItem(ReadArchieve);
			senseListCtrl.Velocity = 0.0f;

			senseListCtrl.EndUpdate();
		}

		public void UpdateReadingListInfo()
		{
			SensePanelItem readingList = (SensePanelItem)senseListCtrl[0];
			int total = 0;
			int numRead = 0;
			int numNew = 0;
			int numDownloaded = 0;
			// GetCounts fills the four counters through ref, so they start at zero.
			lateReader.ReadingList.GetCounts(ref total, ref numRead, ref numNew, ref numDownloaded);
			readingList.SecondaryText = "Total : " + total + ",  New: " + numNew + ", Read : " + numRead + ", Downloaded : " + numDownloaded;
		}

		public void UpdateArchiveListInfo()
		{
			SensePanelItem archiveList = (SensePanelItem)senseListCtrl[2];
			int total = 0;
			int numRead = 0;
			int numNew = 0;
			int numDownloaded = 0;
			// The archive is requested from the app on each refresh; only its total and downloaded
			// counts are shown.
			lateReader.LoadArchieveList().GetCounts(ref total, ref numRead, ref numNew, ref numDownloaded);
			archiveList.SecondaryText = "Total : " + total + ", Downloaded : " + numDownloaded;
		}

		private void UpdateCurrentlyReadingInfo()
		{
			SensePanelItem CurrentlyReading = (SensePanelItem)senseListCtrl[1];
			// Empty text when nothing is being read.
			CurrentlyReading.SecondaryText = lateReader.CurrentlyReadingItem != null ? lateReader.CurrentlyReadingItem.Title : "";
		}

		private void btnSettings_Click(object sender, System.EventArgs e)
		{
			lateReader.ShowSettingsForm();
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			lateReader.CloseApplication();
		}

		#endregion
		#endregion
	}
}
