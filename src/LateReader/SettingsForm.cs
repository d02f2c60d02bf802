/*
 * Builds a settings screen from SenseSDK list items and copies values between it and a
 * LateReaderSettings object in both directions. The constructor builds the whole layout first, so
 * every panel field exists before SetGUIFromSettings or GetSettingsFromGUI touches it.
 * SetGUIFromSettings fills the controls, GetSettingsFromGUI writes them back into a settings
 * object, and IsCancelled reports which menu item closed the form. While the user edits, switch
 * handlers keep dependent controls consistent: the two scrolling switches stay opposite, and the
 * download-all and auto-sync switches enable or disable the controls that depend on them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using StedySoft.SenseSDK;
namespace LateReader
{
	/// <summary>
	/// Settings form
	/// </summary>
	public class SettingsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem mnuOK;
		private System.Windows.Forms.MenuItem mnuCancel;
		private Microsoft.WindowsCE.Forms.InputPanel sip;
		/// <summary>
		/// Container that owns the InputPanel created in InitializeComponent; Dispose releases it
		/// together with anything else added to it.
		/// </summary>
		private System.ComponentModel.IContainer components;
 
		/// <summary>
		/// Single scrolling list hosting the three settings groups; every panel field below is a
		/// child of one of those groups and is created in a Construct method, not in
		/// InitializeComponent.
		/// </summary>
		private SenseListControl senseListCtrl;
		private SensePanelOnOffItem onoffKineticScrolling;
		private SensePanelOnOffItem onoffPageByPageScrolling;
		private SensePanelComboItem cmbFontSize;
		private SensePanelTextboxItem txtDayFgColor;
		private SensePanelTextboxItem txtDayBgColor;
		private SensePanelTextboxItem txtNightFgColor;
		private SensePanelTextboxItem txtNightBgColor;
		/// <summary>
		/// The archive switch is enabled only while this switch is On; see
		/// onoffDownloadAll_OnStatusChanged and SetGUIFromSettings.
		/// </summary>
		private SensePanelOnOffItem onoffDownloadAll;
		private SensePanelOnOffItem onoffDownloadAllArchieve;
		/// <summary>
		/// Gates onoffAutoSyncDownloadsItems and cmbAutoSyncPeriod through its status handler.
		/// </summary>
		private SensePanelOnOffItem onoffEnableAutoSync;
		private SensePanelOnOffItem onoffAutoSyncDownloadsItems;
		/// <summary>
		/// Each entry's value is the period in minutes, so it maps straight onto
		/// AutoSyncPeriodMinutes; the "3 hours" entry carries 180.
		/// </summary>
		private SensePanelComboItem cmbAutoSyncPeriod;
		private SensePanelTextboxItem txtEmailGreetingMessage;
		private SensePanelTextboxItem txtFacebookUsername;
		private SensePanelTextboxItem txtFacebookPassword;
		private SensePanelTextboxItem txtTwitterUsername;
		private SensePanelTextboxItem txtTwitterPassword;
		private SensePanelButtonItem btnFacebookTest;
		private SensePanelButtonItem btnTwitterTest;
		

		private SenseHeaderControl header;
		private LateReaderApp lateReader;
		/// <summary>
		/// Set only by the two menu handlers; if the form closes any other way it keeps its last
		/// value, false when neither handler has run.
		/// </summary>
		private bool isCancelled;


		public bool IsCancelled
		{
			get
			{
				return isCancelled;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public SettingsForm(LateReaderApp lateReader)
		{
			this.lateReader = lateReader;
			
			// InitializeComponent must run first because it creates senseListCtrl and header,
			// which MyInitializeComponent uses straight away.
			InitializeComponent();
			MyInitializeComponent();
		}

		/// <summary>
		/// Rebuilds the list inside BeginUpdate/EndUpdate so the control redraws once. It scrolls
		/// back to the first entry and clears the list, then fills three expandable groups through
		/// the Construct methods before adding them in reading, sync, sharing order. Finally it
		/// sets the scroll velocity and enables the input panel for the list.
		/// </summary>
		private void MyInitializeComponent()
		{
			senseListCtrl.BeginUpdate();

			this.header.Text = "LateReader Settings";

			if (senseListCtrl.Count > 0)
			{
				senseListCtrl.ScrollIntoView(senseListCtrl[0]);
			}
			senseListCtrl.Clear();

			SensePanelMoreItem itemReadingSettings = new SensePanelMoreItem("Reading Settings");
			itemReadingSettings.PrimaryText = "Reading Settings";
			itemReadingSettings.ProcessEntireButton = true;
			
			SensePanelMoreItem itemSyncSettings = new SensePanelMoreItem("Sync Settings");
			itemSyncSettings.PrimaryText = "Sync Settings";
			itemSyncSettings.ProcessEntireButton = true;
			
			SensePanelMoreItem itemSharingSettings = new SensePanelMoreItem("Sharing Settings");
			itemSharingSettings.PrimaryText = "Sharing Settings";
			itemSharingSettings.ProcessEntireButton = true;

			ConstructReadingSettingsUI(itemReadingSettings);
			ConstructSyncSettingsUI(itemSyncSettings);
			ConstructSharingSettingsUI(itemSharingSettings);
			
			senseListCtrl.AddItem(itemReadingSettings);
			senseListCtrl.AddItem(itemSyncSettings);
			senseListCtrl.AddItem(itemSharingSettings);

			senseListCtrl.Velocity = .65F; 
			SIP.Enable(senseListCtrl.Handle);

			senseListCtrl.EndUpdate();
		}

		/// <summary>
		/// Records acceptance before closing, so IsCancelled reads false once the form has gone.
		/// </summary>
		private void mnuOK_Click(object sender, System.EventArgs e)
		{
			this.isCancelled = false;
			this.Close();
		}

		private void mnuCancel_Click(object sender, System.EventArgs e)
		{
			this.isCancelled = true;
			this.Close();
		}

		private void SettingsForm_Load(object sender, System.EventArgs e)
		{
			// Detaches itself on the first Load; it does nothing else.
			this.Load -= new System.EventHandler(this.SettingsForm_Load);
		}

		/// <summary>
		/// Adds an E-mail divider with the greeting box, then Facebook and Twitter blocks of
		/// username, password and a Test button; children appear in the order they are added.
		/// </summary>
		private void ConstructSharingSettingsUI(StedySoft.SenseSDK.SensePanelMoreItem parent)
		{
			SensePanelDividerItem itemEmailDividerPanel = new SensePanelDividerItem("E-mail", "E-mail");
			parent.Children.Add(itemEmailDividerPanel);

			this.txtEmailGreetingMessage = new SensePanelTextboxItem("Email greeting message");
			this.txtEmailGreetingMessage.LabelText = "Greeting message";
			parent.Children.Add(txtEmailGreetingMessage);


			SensePanelDividerItem itemFacebookDividerPanel = new SensePanelDividerItem("Facebook", "Facebook");
			parent.Children.Add(itemFacebookDividerPanel);

			txtFacebookUsername = new SensePanelTextboxItem("Facebook username");
			txtFacebookUsername.LabelText = "Username";
			parent.Children.Add(txtFacebookUsername);

			txtFacebookPassword = new SensePanelTextboxItem("Facebook password");
			txtFacebookPassword.LabelText = "Password";
			parent.Children.Add(txtFacebookPassword);

			btnFacebookTest = new SensePanelButtonItem("Facebook test");
			btnFacebookTest.LabelText = "Not tested";
			btnFacebookTest.Text = "Test";
			btnFacebookTest.OnClick += new SensePanelButtonItem.ClickEventHandler(btnFacebookTest_OnClick);
			
			parent.Children.Add(btnFacebookTest);
			

			SensePanelDividerItem itemTwitterDividerPanel = new SensePanelDividerItem("Twitter", "Twitter");
			parent.Children.Add(itemTwitterDividerPanel);

			txtTwitterUsername= new SensePanelTextboxItem("Twitter username");
			txtTwitterUsername.LabelText = "Username";
			parent.Children.Add(txtTwitterUsername);

			txtTwitterPassword = new SensePanelTextboxItem("Twitter password");
			txtTwitterPassword.LabelText = "Password";
			parent.Children.Add(txtTwitterPassword);

			btnTwitterTest = new SensePanelButtonItem("Twitter test");
			btnTwitterTest.LabelText = "Not tested";
			btnTwitterTest.Text = "Test";
			btnTwitterTest.OnClick += new SensePanelButtonItem.ClickEventHandler(btnTwitterTest_OnClick);
			parent.Children.Add(btnTwitterTest);
		
		}

		private void btnTwitterTest_OnClick(object Sender)
		{
		}

		private void btnFacebookTest_OnClick(object Sender)
		{
		}

		/// <summary>
		/// Builds two blocks: a General block with the download-all and download-archive switches,
		/// and an Auto Sync block with the enable switch, the downloads switch and the period
		/// combo.
		/// </summary>
		private void ConstructSyncSettingsUI(StedySoft.SenseSDK.SensePanelMoreItem parent)
		{

			SensePanelDividerItem itemGeneralDividerPanel = new SensePanelDividerItem("Sync General", "General");
			parent.Children.Add(itemGeneralDividerPanel);

			onoffDownloadAll = new SensePanelOnOffItem();

			onoffDownloadAll.PrimaryText = "Download all during sync";
			onoffDownloadAll.Name = "Download all during sync";
			// Only download-all gets a status handler here, because it gates the archive switch
			// added next.
			onoffDownloadAll.OnStatusChanged += new SensePanelOnOffItem.StatusEventHandler(onoffDownloadAll_OnStatusChanged);
			parent.Children.Add(onoffDownloadAll);

			onoffDownloadAllArchieve = new SensePanelOnOffItem();

			onoffDownloadAllArchieve.PrimaryText = "Download archive during sync";
			onoffDownloadAllArchieve.Name = "Download archive during sync";
			parent.Children.Add(onoffDownloadAllArchieve);


			SensePanelDividerItem itemAutoSyncDividerPanel = new SensePanelDividerItem("Sync Auto Sync", "Auto Sync");
			parent.Children.Add(itemAutoSyncDividerPanel);

			onoffEnableAutoSync = new SensePanelOnOffItem();

			onoffEnableAutoSync.PrimaryText = "Enable automatic sync";
			onoffEnableAutoSync.Name = "Enable automatic sync";
			onoffEnableAutoSync.OnStatusChanged += new SensePanelOnOffItem.StatusEventHandler(onoffEnableAutoSync_OnStatusChanged);
			parent.Children.Add(onoffEnableAutoSync);
			// Created disabled; SetGUIFromSettings sets this switch's Status but not its Enabled
			// flag.
			onoffEnableAutoSync.Enabled = false;

			onoffAutoSyncDownloadsItems = new SensePanelOnOffItem();

			onoffAutoSyncDownloadsItems.PrimaryText = "Auto sync downloads items";
			onoffAutoSyncDownloadsItems.Name = "Auto sync downloads items";
			parent.Children.Add(onoffAutoSyncDownloadsItems);
			

			cmbAutoSyncPeriod = new SensePanelComboItem("Auto sync period");
			cmbAutoSyncPeriod.LabelText = "Auto sync period";
			cmbAutoSyncPeriod.Items.Add(new SensePanelComboItem.Item("15 minutes", 15));
			cmbAutoSyncPeriod.Items.Add(new SensePanelComboItem.Item("30 minutes", 30));
			cmbAutoSyncPeriod.Items.Add(new SensePanelComboItem.Item("1 hour", 60));
			cmbAutoSyncPeriod.Items.Add(new SensePanelComboItem.Item("3 hours", 180));
			cmbAutoSyncPeriod.Items.Add(new SensePanelComboItem.Item("6 hours", 360));
			cmbAutoSyncPeriod.Items.Add(new SensePanelComboItem.Item("12 hours", 720));
			cmbAutoSyncPeriod.Items.Add(new SensePanelComboItem.Item("24 hours", 1440));
			cmbAutoSyncPeriod.OnSelectedIndexChanged+=new SensePanelComboItem.SelectedIndexChangedEventHandler(cmbAutoSyncPeriod_OnSelectedIndexChanged);
			parent.Children.Add(cmbAutoSyncPeriod);
		}

		/// <summary>
		/// On enables the archive switch and Off disables it. Only Enabled changes, so the archive
		/// switch keeps its Status and GetSettingsFromGUI still reads whatever it last showed.
		/// </summary>
		private void onoffDownloadAll_OnStatusChanged(object Sender, ItemStatus Status)
		{
			bool isEnable = Status == ItemStatus.On;
			onoffDownloadAllArchieve.Enabled = isEnable;
		}

		/// <summary>
		/// Enables or disables both dependent controls together, leaving their values untouched.
		/// </summary>
		private void onoffEnableAutoSync_OnStatusChanged(object Sender, ItemStatus Status)
		{
			bool isEnable = Status == ItemStatus.On;
			cmbAutoSyncPeriod.Enabled = isEnable;
			onoffAutoSyncDownloadsItems.Enabled = isEnable;
			
		}

		private void cmbAutoSyncPeriod_OnSelectedIndexChanged(object Sender, int Index)
		{
			
		}

		/// <summary>
		/// Builds a Scrolling block with two switches whose handlers keep them opposite, then a
		/// Format block with the font size combo and four free-text colour boxes.
		/// </summary>
		private void ConstructReadingSettingsUI(StedySoft.SenseSDK.SensePanelMoreItem parent)
		{
			SensePanelDividerItem itemScrollingDividerPanel = new SensePanelDividerItem("Scrolling", "Scrolling");
			parent.Children.Add(itemScrollingDividerPanel);

			onoffKineticScrolling = new SensePanelOnOffItem();

			onoffKineticScrolling.PrimaryText = "Kinetic scrolling";
			onoffKineticScrolling.Name = "Kinetic scrolling";
			onoffKineticScrolling.OnStatusChanged += new SensePanelOnOffItem.StatusEventHandler(onoffKineticScrolling_OnStatusChanged);
			parent.Children.Add(onoffKineticScrolling);


			onoffPageByPageScrolling = new SensePanelOnOffItem();

			onoffPageByPageScrolling.PrimaryText = "Page by page scrolling";
			onoffPageByPageScrolling.Name = "Page by page scrolling";
			onoffPageByPageScrolling.OnStatusChanged += new SensePanelOnOffItem.StatusEventHandler(onoffPageByPageScrolling_OnStatusChanged);
			parent.Children.Add(onoffPageByPageScrolling);


			
			SensePanelDividerItem itemFormatPanel = new SensePanelDividerItem("Format", "Format");
			parent.Children.Add(itemFormatPanel);

			

			cmbFontSize= new SensePanelComboItem("Font size");
			cmbFontSize.LabelText = "Font size";
			// Each entry's value is a FontSizeType, and GetSettingsFromGUI casts SelectedValue
			// back to that type, so these values and that cast must stay the same type.
			cmbFontSize.Items.Add(new SensePanelComboItem.Item("Tiny", org.hs.ui.html.FontSizeType.TINY));
			cmbFontSize.Items.Add(new SensePanelComboItem.Item("Small", org.hs.ui.html.FontSizeType.SMALL));
			cmbFontSize.Items.Add(new SensePanelComboItem.Item("Normal", org.hs.ui.html.FontSizeType.NORMAL));
			cmbFontSize.Items.Add(new SensePanelComboItem.Item("Large", org.hs.ui.html.FontSizeType.LARGE));
			cmbFontSize.Items.Add(new SensePanelComboItem.Item("Huge", org.hs.ui.html.FontSizeType.HUGE));
			cmbFontSize.OnSelectedIndexChanged+=new SensePanelComboItem.SelectedIndexChangedEventHandler(cmbFontSize_OnSelectedIndexChanged);
			parent.Children.Add(cmbFontSize);

			// Colours are plain text; nothing here checks their format, and they are copied
			// unchanged in both directions.
			txtDayFgColor = new SensePanelTextboxItem("Day font color");
			txtDayFgColor.LabelText = "Day font color";
			parent.Children.Add(txtDayFgColor);


			txtDayBgColor = new SensePanelTextboxItem("Day background color");
			txtDayBgColor.LabelText = "Day background color";
			parent.Children.Add(txtDayBgColor);

			txtNightFgColor = new SensePanelTextboxItem("Night font color");
			txtNightFgColor.LabelText = "Night font color";
			parent.Children.Add(txtNightFgColor);


			txtNightBgColor = new SensePanelTextboxItem("Night background color");
			txtNightBgColor.LabelText = "Night background color";
			parent.Children.Add(txtNightBgColor);
		}

		private void cmbFontSize_OnSelectedIndexChanged(object Sender, int Index)
		{
			
		}

		/// <summary>
		/// Reads the switch's own Status rather than the argument and sets kinetic scrolling to the
		/// opposite, so one of the two is On. Example: turning page-by-page On sets kinetic Off; if
		/// that raises kinetic's handler, it sees Off and sets page-by-page On, the value it
		/// already has, so the pair settles.
		/// </summary>
		private void onoffPageByPageScrolling_OnStatusChanged(object Sender, StedySoft.SenseSDK.ItemStatus Status)
		{
			if(onoffPageByPageScrolling.Status == StedySoft.SenseSDK.ItemStatus.On)
			{
				onoffKineticScrolling.Status = StedySoft.SenseSDK.ItemStatus.Off;
			}
			else
			{
				onoffKineticScrolling.Status = StedySoft.SenseSDK.ItemStatus.On;
			}
		}

		/// <summary>
		/// Mirror of the page-by-page handler: kinetic On forces page-by-page Off, and the reverse.
		/// </summary>
		private void onoffKineticScrolling_OnStatusChanged(object Sender, StedySoft.SenseSDK.ItemStatus Status)
		{
			if(onoffKineticScrolling.Status == StedySoft.SenseSDK.ItemStatus.On)
			{
				onoffPageByPageScrolling.Status = StedySoft.SenseSDK.ItemStatus.Off;
			}
			else
			{
				onoffPageByPageScrolling.Status = StedySoft.SenseSDK.ItemStatus.On;
			}
		}

		/// <summary>
		/// Sets Enabled on the dependent controls directly from the settings, matching what the
		/// switch handlers would set, so the form opens consistent whether or not assigning Status
		/// raises those handlers.
		/// </summary>
		public void SetGUIFromSettings(LateReaderSettings settings)
		{
			// The two switches always take opposite states; any ScrollingType other than
			// KINETIC_SCROLLING turns page-by-page on.
			this.onoffKineticScrolling.Status = settings.ScrollingType == ScrollingTypeType.KINETIC_SCROLLING?StedySoft.SenseSDK.ItemStatus.On:StedySoft.SenseSDK.ItemStatus.Off;
			this.onoffPageByPageScrolling.Status = settings.ScrollingType != ScrollingTypeType.KINETIC_SCROLLING?StedySoft.SenseSDK.ItemStatus.On:StedySoft.SenseSDK.ItemStatus.Off;
			this.cmbFontSize.SelectedValue = settings.FontSize;

			this.txtDayBgColor.Text = settings.DayBgColor;
			this.txtDayFgColor.Text = settings.DayFontColor;
			this.txtNightBgColor.Text = settings.NightBgColor;
			this.txtNightFgColor.Text = settings.NightFontColor;

			this.onoffDownloadAll.Status =  settings.IsDownloadAllPageTextDuringSync?StedySoft.SenseSDK.ItemStatus.On:StedySoft.SenseSDK.ItemStatus.Off;
			this.onoffDownloadAllArchieve.Status =  settings.IsDownloadAllArchivePageTextDuringSync?StedySoft.SenseSDK.ItemStatus.On:StedySoft.SenseSDK.ItemStatus.Off;
			// Enabled only when download-all is true, the same rule
			// onoffDownloadAll_OnStatusChanged applies.
			this.onoffDownloadAllArchieve.Enabled =  settings.IsDownloadAllPageTextDuringSync;

			this.onoffEnableAutoSync.Status =  settings.IsEnableAutoSync?StedySoft.SenseSDK.ItemStatus.On:StedySoft.SenseSDK.ItemStatus.Off;
			// The switch reads "Auto sync downloads items", so IsAutoSyncDownloadsItems true shows On.
			this.onoffAutoSyncDownloadsItems.Status =  settings.IsAutoSyncDownloadsItems?StedySoft.SenseSDK.ItemStatus.On:StedySoft.SenseSDK.ItemStatus.Off;
			this.onoffAutoSyncDownloadsItems.Enabled =  settings.IsEnableAutoSync;
			// The stored minutes are assigned as SelectedValue, and the combo values from
			// ConstructSyncSettingsUI are minutes too, so 60 pairs with "1 hour".
			this.cmbAutoSyncPeriod.SelectedValue= settings.AutoSyncPeriodMinutes;
			this.cmbAutoSyncPeriod.Enabled=  settings.IsEnableAutoSync;

			this.txtEmailGreetingMessage.Text= settings.emailGreetingMessage;
			// Credential boxes are written only when a user object exists; with none, they keep
			// whatever they already hold.
			if(settings.facebookUser!=null)
			{
				this.txtFacebookUsername.Text = settings.facebookUser.Username;
				this.txtFacebookPassword.Text = settings.facebookUser.Password;
			}
			if(settings.twitterUser!=null)
			{
				this.txtTwitterUsername.Text = settings.twitterUser.Username;
				this.txtTwitterPassword.Text = settings.twitterUser.Password;
			}
			// Both Test buttons are left disabled whatever credentials are stored.
			this.btnFacebookTest.Enabled = false;
			this.btnTwitterTest.Enabled = false;

		}

		/// <summary>
		/// Writes into the caller's object in place rather than returning a new one, so fields this
		/// form does not show keep their values.
		/// </summary>
		public void GetSettingsFromGUI(LateReaderSettings result)
		{
			// Only the kinetic switch is read; since the handlers keep the two opposite, Off maps
			// to PAGE_BY_PAGE_SCROLLING.
			result.ScrollingType = this.onoffKineticScrolling.Status == StedySoft.SenseSDK.ItemStatus.On?ScrollingTypeType.KINETIC_SCROLLING:ScrollingTypeType.PAGE_BY_PAGE_SCROLLING;
			// The cast matches the FontSizeType values added in ConstructReadingSettingsUI.
			result.FontSize = (org.hs.ui.html.FontSizeType)this.cmbFontSize.SelectedValue;

			result.DayBgColor = this.txtDayBgColor.Text;
			result.DayFontColor = this.txtDayFgColor.Text;
			result.NightBgColor = this.txtNightBgColor.Text;
			result.NightFontColor = this.txtNightFgColor.Text;

			result.IsDownloadAllPageTextDuringSync =  this.onoffDownloadAll.Status == StedySoft.SenseSDK.ItemStatus.On;
			result.IsDownloadAllArchivePageTextDuringSync =  this.onoffDownloadAllArchieve.Status == StedySoft.SenseSDK.ItemStatus.On;
			result.IsEnableAutoSync =  this.onoffEnableAutoSync.Status == StedySoft.SenseSDK.ItemStatus.On;
			// Reads back as SetGUIFromSettings shows it, so On stores IsAutoSyncDownloadsItems as
			// true.
			result.IsAutoSyncDownloadsItems =  this.onoffAutoSyncDownloadsItems.Status == StedySoft.SenseSDK.ItemStatus.On;
			// Every period entry carries an int number of minutes, so the cast matches the values
			// added in ConstructSyncSettingsUI.
			result.AutoSyncPeriodMinutes= (int)this.cmbAutoSyncPeriod.SelectedValue;

			result.emailGreetingMessage= this.txtEmailGreetingMessage.Text;
			// Credentials are written only when the username has non-whitespace text, creating the
			// user object first if it is missing; a blank username leaves result.facebookUser,
			// password included, as it was.
			if(this.txtFacebookUsername.Text.Trim().Length>0)
			{
				if(result.facebookUser==null)
					result.facebookUser=new User();
				result.facebookUser.Username = this.txtFacebookUsername.Text;
				result.facebookUser.Password = this.txtFacebookPassword.Text;
			}
			// Same rule for Twitter: a blank username leaves result.twitterUser unchanged.
			if(this.txtTwitterUsername.Text.Trim().Length>0)
			{
				if(result.twitterUser==null)
					result.twitterUser=new User();
				result.twitterUser.Username =this.txtTwitterUsername.Text;
				result.twitterUser.Password = this.txtTwitterPassword.Text;
			}
			
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on the Dispose() path; the finalizer path goes
			// straight to the base.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
			this.senseListCtrl.Size = new System.Drawing.Size(240, 269);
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
			// SettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.header);
			this.Controls.Add(this.senseListCtrl);
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mnuMain;
			this.Name = "SettingsForm";
			this.Text = "Settings";
			this.WindowState = System.Windows.Forms.FormWindowState.Normal;
			this.Load += new System.EventHandler(this.SettingsForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
