/*
 * Dialog that opens a SourceSafe database from the srcsafe.ini path, user name and password typed
 * into it. The constructor sets all visible texts from Localization. Browse only fills the path
 * box; OK does the opening, keeps the database and closes with DialogResult.OK. Cancel closes
 * through its preset DialogResult and leaves Database null.
 */
using System.Windows.Forms;
namespace CodeCounter.UI
{
    /// <summary>
    /// Asks for a SourceSafe database (its srcsafe.ini), a user name and a password; after OK,
    /// Database holds the opened database.
    /// </summary>
    public class OpenVSSDatabaseDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblSrcSafeIni;
        private System.Windows.Forms.TextBox txtSrcSafeIni;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Null until a click on OK has opened a database.
        /// </summary>
        private SourceSafeTypeLib.IVSSDatabase database;

        public OpenVSSDatabaseDialog()
        {
            // Windows Form 设计器支持所必需的
            InitializeComponent();
            lblSrcSafeIni.Text = Localization.GetString("SrcSafeIni");
            btnBrowse.Text = Localization.GetString("Browse");
            lblUserName.Text = Localization.GetString("UserName");
            lblPassword.Text = Localization.GetString("Password");
            btnOK.Text = Localization.GetString("OK");
            btnCancel.Text = Localization.GetString("Cancel");
            Text = Localization.GetString("OpenVSSDatabase");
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
            this.lblSrcSafeIni = new System.Windows.Forms.Label();
            this.txtSrcSafeIni = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSrcSafeIni
            // 
            this.lblSrcSafeIni.Location = new System.Drawing.Point(8, 8);
            this.lblSrcSafeIni.Name = "lblSrcSafeIni";
            this.lblSrcSafeIni.Size = new System.Drawing.Size(96, 24);
            this.lblSrcSafeIni.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSrcSafeIni
            // 
            this.txtSrcSafeIni.Location = new System.Drawing.Point(112, 8);
            this.txtSrcSafeIni.Name = "txtSrcSafeIni";
            this.txtSrcSafeIni.Size = new System.Drawing.Size(240, 20);
            this.txtSrcSafeIni.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(360, 8);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblUserName
            // 
            this.lblUserName.Location = new System.Drawing.Point(8, 40);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(96, 24);
            this.lblUserName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(112, 40);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(240, 20);
            this.txtUserName.TabIndex = 2;
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(8, 72);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(96, 24);
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(112, 72);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(240, 20);
            this.txtPassword.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(280, 104);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 4;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(360, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 5;
            // 
            // OpenVSSDatabaseDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(442, 136);
            this.Controls.Add(this.lblSrcSafeIni);
            this.Controls.Add(this.txtSrcSafeIni);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenVSSDatabaseDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        #endregion

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // The file dialog lists only files named srcsafe.ini.
            dialog.Filter = "srcsafe.ini|srcsafe.ini";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                txtSrcSafeIni.Text = dialog.FileName;
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Open throws when the database can't be opened; the dialog then stays open.
            SourceSafeTypeLib.VSSDatabase vssDatabase = new SourceSafeTypeLib.VSSDatabase();
            // The password goes to Open as typed; the box only masks it on screen.
            vssDatabase.Open(txtSrcSafeIni.Text, txtUserName.Text, txtPassword.Text);
            // Stored only after Open returns, so a failed Open leaves both Database and
            // DialogResult as they were.
            database = vssDatabase;
            // Setting DialogResult lets ShowDialog return OK; Close also ends the dialog when it
            // was shown without ShowDialog.
            DialogResult = DialogResult.OK;
            Close();
        }

        public SourceSafeTypeLib.IVSSDatabase Database
        {
            get { return database; }
        }
    }
}
