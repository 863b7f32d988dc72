/*
 * Shows a localized message above a two-column details list of extension and language, then closes
 * with Yes, No or Cancel through the buttons' designer-set DialogResult values. The caller decides
 * what to do from the returned result. Enter chooses Yes and Escape chooses Cancel. The dialog
 * keeps no state and changes nothing itself.
 */
using System.Collections;
using System.Windows.Forms;
namespace CodeCounter.UI
{
    /// <summary>
    /// Lists the extensions that several parsers claim, as {extension, language} pairs, and
    /// asks whether to set a condition first: Yes sets one, No runs as it is, Cancel stops.
    /// </summary>
    public class ConflictDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.ListView conflictView;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.Container components = null;

        public ConflictDialog(IList conflicts)
        {
            // Windows Form 设计器支持所必需的
            InitializeComponent();
            conflictView.Columns.Add(Localization.GetString("Extension"), 120, HorizontalAlignment.Left);
            conflictView.Columns.Add(Localization.GetString("Language"), 200, HorizontalAlignment.Left);
            // Each entry must be a string array, or the foreach cast throws. The first element
            // fills the Extension column and the second the Language column; for example {".h",
            // "C++"} gives one row.
            foreach (string[] conflict in conflicts)
            {
                conflictView.Items.Add(new ListViewItem(conflict));
            }
            lblMessage.Text = Localization.GetString("ConflictMessage");
            btnYes.Text = Localization.GetString("Yes");
            btnNo.Text = Localization.GetString("No");
            btnCancel.Text = Localization.GetString("Cancel");
            Text = Localization.GetString("Conflicts");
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
            this.lblMessage = new System.Windows.Forms.Label();
            this.conflictView = new System.Windows.Forms.ListView();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(8, 8);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(344, 32);
            // 
            // conflictView
            // 
            this.conflictView.FullRowSelect = true;
            this.conflictView.Location = new System.Drawing.Point(8, 48);
            this.conflictView.Name = "conflictView";
            this.conflictView.Size = new System.Drawing.Size(344, 160);
            this.conflictView.TabIndex = 0;
            this.conflictView.View = System.Windows.Forms.View.Details;
            // 
            // btnYes
            // 
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Location = new System.Drawing.Point(112, 224);
            this.btnYes.Name = "btnYes";
            this.btnYes.TabIndex = 1;
            // 
            // btnNo
            // 
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Location = new System.Drawing.Point(192, 224);
            this.btnNo.Name = "btnNo";
            this.btnNo.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(272, 224);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 3;
            // 
            // ConflictDialog
            // 
            this.AcceptButton = this.btnYes;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 256);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.conflictView);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConflictDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
