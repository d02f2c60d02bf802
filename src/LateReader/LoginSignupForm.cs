/*
 * Shows a login form with username and password fields and a Signup checkbox. Turning the checkbox
 * on shows a repeat-password field and relabels the confirm menu item "Signup". Turning it off
 * hides that field and restores "Login". Both menu items close the form. The caller reads
 * IsCancelled, Username, Password, Password2 and IsSignup after it closes. At load, SIP.Enable is
 * called on each text box's handle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using StedySoft.SenseSDK;

namespace LateReader
{
	/// <summary>
	/// Summary description for LoginSignupForm.
	/// </summary>
	public class LoginSignupForm : System.Windows.Forms.Form
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mnuMain;

        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Label lblPass1;

        private StedySoft.SenseSDK.SenseTextboxControl txtUsername;
        private StedySoft.SenseSDK.SenseTextboxControl txtPass1;
        private StedySoft.SenseSDK.SenseTextboxControl txtPass2;

        private System.Windows.Forms.Label lblPass2;
        private System.Windows.Forms.MenuItem mnuCancel;
        private System.Windows.Forms.MenuItem mnuLoginSignup;
        private StedySoft.SenseSDK.SenseCheckboxControl chkSignup;
        private Microsoft.WindowsCE.Forms.InputPanel sip;

        /// <summary>
        /// Starts true, so closing the form any way other than through the Login/Signup menu item
        /// is reported as a cancel.
        /// </summary>
        private bool isCancelled = true;

        #endregion

        public LoginSignupForm()
		{
			InitializeComponent();
		}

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

        #region Properties

        public String Username
        {
            get
            {
                return this.txtUsername.Text;
            }
        }

        public String Password
        {
            get
            {
                return this.txtPass1.Text;
            }
        }

        public String Password2
        {
            get
            {
                // Hiding the repeat field in login mode does not clear it, so this can return text
                // typed before signup was switched off.
                return this.txtPass2.Text;
            }
        }

        public bool IsCancelled
        {
            get
            {
                return this.isCancelled;
            }
        }

        #endregion

        #region Components

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.mnuMain = new System.Windows.Forms.MainMenu();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.mnuLoginSignup = new System.Windows.Forms.MenuItem();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lblPass1 = new System.Windows.Forms.Label();
            this.txtUsername = new StedySoft.SenseSDK.SenseTextboxControl();
            this.txtPass1 = new StedySoft.SenseSDK.SenseTextboxControl();
            this.txtPass2 = new StedySoft.SenseSDK.SenseTextboxControl();
            this.lblPass2 = new System.Windows.Forms.Label();
            this.chkSignup = new StedySoft.SenseSDK.SenseCheckboxControl();
            this.sip = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuCancel);
            this.mnuMain.MenuItems.Add(this.mnuLoginSignup);
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            // 
            // mnuLoginSignup
            // 
            this.mnuLoginSignup.Text = "Login";
            this.mnuLoginSignup.Click += new System.EventHandler(this.mnuLoginSignup_Click);
            // 
            // lblUsername
            // 
            this.lblUsername.Location = new System.Drawing.Point(9, 31);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(82, 18);
            this.lblUsername.TabIndex = 11;
            this.lblUsername.TabStop = false;
            this.lblUsername.Text = "Username:";
            // 
            // lblPass1
            // 
            this.lblPass1.Location = new System.Drawing.Point(9, 62);
            this.lblPass1.Name = "lblPass1";
            this.lblPass1.Size = new System.Drawing.Size(82, 18);
            this.lblPass1.TabIndex = 10;
            this.lblPass1.TabStop = false;
            this.lblPass1.Text = "Password:";
            // 
            // txtUsername
            // 
            this.txtUsername.AcceptsReturn = false;
            this.txtUsername.AcceptsTab = false;
            this.txtUsername.HideSelection = true;
            this.txtUsername.Location = new System.Drawing.Point(112, 24);
            this.txtUsername.MaxLength = 32767;
            this.txtUsername.Multiline = false;
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.PasswordChar = '\0';
            this.txtUsername.ReadOnly = false;
            this.txtUsername.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtUsername.Size = new System.Drawing.Size(115, 26);
            this.txtUsername.TabIndex = 3;
            this.txtUsername.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUsername.WordWrap = false;
            // 
            // txtPass1
            // 
            this.txtPass1.AcceptsReturn = false;
            this.txtPass1.AcceptsTab = false;
            this.txtPass1.HideSelection = true;
            this.txtPass1.Location = new System.Drawing.Point(112, 55);
            this.txtPass1.MaxLength = 32767;
            this.txtPass1.Multiline = false;
            this.txtPass1.Name = "txtPass1";
            this.txtPass1.PasswordChar = '*';
            this.txtPass1.ReadOnly = false;
            this.txtPass1.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtPass1.Size = new System.Drawing.Size(115, 26);
            this.txtPass1.TabIndex = 4;
            this.txtPass1.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtPass1.WordWrap = false;
            // 
            // txtPass2
            // 
            this.txtPass2.AcceptsReturn = false;
            this.txtPass2.AcceptsTab = false;
            this.txtPass2.HideSelection = true;
            this.txtPass2.Location = new System.Drawing.Point(112, 86);
            this.txtPass2.MaxLength = 32767;
            this.txtPass2.Multiline = false;
            this.txtPass2.Name = "txtPass2";
            this.txtPass2.PasswordChar = '*';
            this.txtPass2.ReadOnly = false;
            this.txtPass2.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtPass2.Size = new System.Drawing.Size(115, 26);
            this.txtPass2.TabIndex = 6;
            this.txtPass2.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtPass2.Visible = false;
            this.txtPass2.WordWrap = false;
            // 
            // lblPass2
            // 
            this.lblPass2.Location = new System.Drawing.Point(9, 93);
            this.lblPass2.Name = "lblPass2";
            this.lblPass2.Size = new System.Drawing.Size(105, 18);
            this.lblPass2.TabIndex = 9;
            this.lblPass2.TabStop = false;
            this.lblPass2.Text = "Password (again):";
            this.lblPass2.Visible = false;
            // 
            // chkSignup
            // 
            this.chkSignup.Location = new System.Drawing.Point(65, 131);
            this.chkSignup.Name = "chkSignup";
            this.chkSignup.Size = new System.Drawing.Size(100, 20);
            this.chkSignup.Status = StedySoft.SenseSDK.ItemStatus.Off;
            this.chkSignup.TabIndex = 8;
            this.chkSignup.Text = "Signup";
            this.chkSignup.OnStatusChanged += new StedySoft.SenseSDK.SenseCheckboxControl.StatusEventHandler(this.chkSignup_CheckStateChanged);
            // 
            // LoginSignupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.chkSignup);
            this.Controls.Add(this.txtPass2);
            this.Controls.Add(this.txtUsername);
            this.Controls.Add(this.lblPass2);
            this.Controls.Add(this.lblUsername);
            this.Controls.Add(this.txtPass1);
            this.Controls.Add(this.lblPass1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mnuMain;
            this.Name = "LoginSignupForm";
            this.Text = "Login/Signup";
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.Load += new System.EventHandler(this.LoginSignupForm_Load);
            this.ResumeLayout(false);

        }
		#endregion

        private void chkSignup_CheckStateChanged(Object Sender, StedySoft.SenseSDK.ItemStatus Status)
        {
            // The mode comes from the checkbox's current status rather than the Status argument.
            if (this.IsSignup())
            {
                this.mnuLoginSignup.Text = "Signup";
                this.lblPass2.Visible = true;
                this.txtPass2.Visible = true;
            }
            else
            {
                this.mnuLoginSignup.Text = "Login";
                this.lblPass2.Visible = false;
                this.txtPass2.Visible = false;
            }
        }

        private void mnuLoginSignup_Click(object sender, EventArgs e)
        {
            // This must be set before Close so that a caller checking IsCancelled after the form
            // closes sees a confirmed submission.
            this.isCancelled = false;
            this.Close();
        }

        public bool IsSignup()
        {
            return this.chkSignup.Status == ItemStatus.On;
        }

        private void mnuCancel_Click(object sender, EventArgs e)
        {
            this.isCancelled = true;
            this.Close();
        }

        private void LoginSignupForm_Load(object sender, EventArgs e)
        {
            // The repeat field is included even though it starts hidden, so it is ready when
            // signup mode shows it.
            SIP.Enable(this.txtUsername.Handle);
            SIP.Enable(this.txtPass1.Handle);
            SIP.Enable(this.txtPass2.Handle);
        }
	}
}
