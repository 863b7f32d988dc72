/*
 * Fills a read-only box with the installation key from AuthorizeHelper and takes an activation key
 * typed by the user; all captions are set from Localization once InitializeComponent has made the
 * controls. Activate stores the trimmed key through AuthorizeHelper and then asks whether the copy
 * counts as activated, while Trial only asks whether the trial period is over. On success either
 * handler sets DialogResult.OK and closes. On failure it writes a localized message into the red
 * label and keeps the dialog open, so the user can try again. Cancel closes through its
 * designer-set DialogResult.
 */
using System.Windows.Forms;
using CodeCounter.Core.Utility;
namespace CodeCounter.UI
{
    /// <summary>
    /// Shown while the copy is not activated: shows the installation key, takes an activation
    /// key, or goes on with the trial while it lasts. Closes with OK only when one of the two
    /// holds, with Cancel on Cancel.
    /// </summary>
    public class ActivationDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblInstallationKey;
        private System.Windows.Forms.TextBox txtInstallationKey;
        private System.Windows.Forms.Label lblActivationKey;
        private System.Windows.Forms.TextBox txtActivationKey;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.Button btnTrial;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.Container components = null;

        public ActivationDialog()
        {
            // Windows Form 设计器支持所必需的
            InitializeComponent();
            txtInstallationKey.Text = AuthorizeHelper.GetInstallationKey();

            lblInstallationKey.Text = Localization.GetString("InstallationKey");
            lblActivationKey.Text = Localization.GetString("ActivationKey");
            btnActivate.Text = Localization.GetString("Activate");
            btnTrial.Text = Localization.GetString("Trial");
            btnCancel.Text = Localization.GetString("Cancel");
            Text = Localization.GetString("Activation");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lblInstallationKey = new System.Windows.Forms.Label();
            this.txtInstallationKey = new System.Windows.Forms.TextBox();
            this.lblActivationKey = new System.Windows.Forms.Label();
            this.txtActivationKey = new System.Windows.Forms.TextBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnActivate = new System.Windows.Forms.Button();
            this.btnTrial = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInstallationKey
            // 
            this.lblInstallationKey.Location = new System.Drawing.Point(8, 8);
            this.lblInstallationKey.Name = "lblInstallationKey";
            this.lblInstallationKey.Size = new System.Drawing.Size(104, 24);
            this.lblInstallationKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtInstallationKey
            // 
            this.txtInstallationKey.Location = new System.Drawing.Point(120, 8);
            this.txtInstallationKey.Name = "txtInstallationKey";
            this.txtInstallationKey.ReadOnly = true;
            this.txtInstallationKey.Size = new System.Drawing.Size(232, 20);
            this.txtInstallationKey.TabIndex = 0;
            // 
            // lblActivationKey
            // 
            this.lblActivationKey.Location = new System.Drawing.Point(8, 40);
            this.lblActivationKey.Name = "lblActivationKey";
            this.lblActivationKey.Size = new System.Drawing.Size(104, 24);
            this.lblActivationKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtActivationKey
            // 
            this.txtActivationKey.Location = new System.Drawing.Point(120, 40);
            this.txtActivationKey.Name = "txtActivationKey";
            this.txtActivationKey.Size = new System.Drawing.Size(232, 20);
            this.txtActivationKey.TabIndex = 1;
            // 
            // lblMessage
            // 
            this.lblMessage.ForeColor = System.Drawing.Color.Red;
            this.lblMessage.Location = new System.Drawing.Point(8, 72);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(344, 24);
            // 
            // btnActivate
            // 
            this.btnActivate.Location = new System.Drawing.Point(112, 104);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.TabIndex = 2;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // btnTrial
            // 
            this.btnTrial.Location = new System.Drawing.Point(192, 104);
            this.btnTrial.Name = "btnTrial";
            this.btnTrial.TabIndex = 3;
            this.btnTrial.Click += new System.EventHandler(this.btnTrial_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(272, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 4;
            // 
            // ActivationDialog
            // 
            this.AcceptButton = this.btnActivate;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 136);
            this.Controls.Add(this.lblInstallationKey);
            this.Controls.Add(this.txtInstallationKey);
            this.Controls.Add(this.lblActivationKey);
            this.Controls.Add(this.txtActivationKey);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnActivate);
            this.Controls.Add(this.btnTrial);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivationDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
        #endregion

        private void btnActivate_Click(object sender, System.EventArgs e)
        {
            // The key is stored before the check, so IsActivated judges the key just typed; a key
            // that fails the check has still been passed to UpdateActivationKey.
            AuthorizeHelper.UpdateActivationKey(txtActivationKey.Text.Trim());
            if (AuthorizeHelper.IsActivated())
            {
                // Setting DialogResult before Close is what makes the caller's ShowDialog return
                // OK.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // The dialog stays open on a wrong key, so the user can correct the text and press
                // Activate again.
                lblMessage.Text = Localization.GetString("WrongKey");
            }
        }

        private void btnTrial_Click(object sender, System.EventArgs e)
        {
            // Trial leaves the stored activation key untouched and depends only on
            // AuthorizeHelper's overdue check.
            if (!AuthorizeHelper.IsOverDue())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                lblMessage.Text = Localization.GetString("TrialEnded");
            }
        }
    }
}
