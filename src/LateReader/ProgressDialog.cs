/*
 * A maximized form with no control box, holding a primary label, a smaller secondary label, a
 * progress bar, and Hide and Cancel buttons. The constructor builds every control through
 * InitializeComponent, which also wires each button's Click event to its handler.
 */
namespace LateReader {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ProgressDialog : Form {
        private System.ComponentModel.IContainer components;

        private MainMenu mnuMain;
        private Label lblSecondary;
        private ProgressBar progressBar;
        private Label lblPrimary;
        private Button btnHide;
        private Button btnCancel;

        public ProgressDialog() {
            InitializeComponent();
        }


        private void btnHide_Click(object sender, EventArgs e) {
        }

        private void btnCancel_Click(object sender, EventArgs e) {

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit Dispose. The finalizer path
            // passes false and goes straight to the base form.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mnuMain = new System.Windows.Forms.MainMenu();
            this.lblSecondary = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblPrimary = new System.Windows.Forms.Label();
            this.btnHide = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSecondary
            // 
            this.lblSecondary.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.lblSecondary.Location = new System.Drawing.Point(19, 85);
            this.lblSecondary.Name = "lblSecondary";
            this.lblSecondary.Size = new System.Drawing.Size(164, 20);
            this.lblSecondary.Text = "label1";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(19, 108);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(202, 20);
            // 
            // lblPrimary
            // 
            this.lblPrimary.Location = new System.Drawing.Point(19, 62);
            this.lblPrimary.Name = "lblPrimary";
            this.lblPrimary.Size = new System.Drawing.Size(188, 23);
            this.lblPrimary.Text = "label2";
            // 
            // btnHide
            // 
            this.btnHide.Location = new System.Drawing.Point(19, 148);
            this.btnHide.Name = "btnHide";
            this.btnHide.Size = new System.Drawing.Size(65, 27);
            this.btnHide.TabIndex = 3;
            this.btnHide.Text = "Hide";
            this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.Location = new System.Drawing.Point(156, 148);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(65, 27);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ProgressDialog
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnHide);
            this.Controls.Add(this.lblPrimary);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblSecondary);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.Text = "ProgressDialog";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
