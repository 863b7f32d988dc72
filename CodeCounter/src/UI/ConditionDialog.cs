/*
 * Loads the shared Application.Condition into the controls when built and writes the controls back
 * into that same object on OK, so the dialog edits it in place rather than returning a copy. The
 * language list starts with an empty entry, followed by each parser's Language in the order
 * Configuration.Parsers gives them. The empty entry stands for a null Language, which is how "all
 * languages" is kept.
 */
using System.Windows.Forms;
using CodeCounter.Core.Common;
using CodeCounter.Core.Internal;
using CodeCounter.Core.Parser;
namespace CodeCounter.UI
{
    /// <summary>
    /// Edits the shared condition: language (empty for all), label (empty for none) and
    /// developers (one a line, none for all). OK writes them, Cancel leaves them.
    /// </summary>
    public class ConditionDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ComboBox ddlLanguage;
        private System.Windows.Forms.Label lblLabel;
        private System.Windows.Forms.TextBox txtLabel;
        private System.Windows.Forms.Label lblDevelopers;
        private System.Windows.Forms.TextBox txtDevelopers;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.Container components = null;

        public ConditionDialog()
        {
            // Windows Form 设计器支持所必需的
            InitializeComponent();
            StatCondition condition = Application.Condition;
            ddlLanguage.Items.Add(string.Empty);
            foreach (IParser parser in Configuration.Parsers)
            {
                ddlLanguage.Items.Add(parser.Language);
            }
            // A null Language selects the leading empty entry, so an unset condition shows as a
            // blank choice.
            ddlLanguage.SelectedItem = (condition.Language == null) ? string.Empty : condition.Language;
            txtLabel.Text = condition.Label;
            // DevList is an untyped list, so its entries are copied into a string array for Lines,
            // one developer per line.
            txtDevelopers.Lines = (string[])condition.DevList.ToArray(typeof(string));

            lblLanguage.Text = Localization.GetString("Language");
            lblLabel.Text = Localization.GetString("Label");
            lblDevelopers.Text = Localization.GetString("Developers");
            btnOK.Text = Localization.GetString("OK");
            btnCancel.Text = Localization.GetString("Cancel");
            Text = Localization.GetString("Conditions");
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
            this.lblLanguage = new System.Windows.Forms.Label();
            this.ddlLanguage = new System.Windows.Forms.ComboBox();
            this.lblLabel = new System.Windows.Forms.Label();
            this.txtLabel = new System.Windows.Forms.TextBox();
            this.lblDevelopers = new System.Windows.Forms.Label();
            this.txtDevelopers = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblLanguage
            // 
            this.lblLanguage.Location = new System.Drawing.Point(8, 8);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(96, 24);
            this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ddlLanguage
            // 
            this.ddlLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlLanguage.Location = new System.Drawing.Point(112, 8);
            this.ddlLanguage.Name = "ddlLanguage";
            this.ddlLanguage.Size = new System.Drawing.Size(200, 21);
            this.ddlLanguage.TabIndex = 0;
            // 
            // lblLabel
            // 
            this.lblLabel.Location = new System.Drawing.Point(8, 40);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Size = new System.Drawing.Size(96, 24);
            this.lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtLabel
            // 
            this.txtLabel.Location = new System.Drawing.Point(112, 40);
            this.txtLabel.Name = "txtLabel";
            this.txtLabel.Size = new System.Drawing.Size(200, 20);
            this.txtLabel.TabIndex = 1;
            // 
            // lblDevelopers
            // 
            this.lblDevelopers.Location = new System.Drawing.Point(8, 72);
            this.lblDevelopers.Name = "lblDevelopers";
            this.lblDevelopers.Size = new System.Drawing.Size(96, 24);
            this.lblDevelopers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDevelopers
            // 
            this.txtDevelopers.AcceptsReturn = true;
            this.txtDevelopers.Location = new System.Drawing.Point(112, 72);
            this.txtDevelopers.Multiline = true;
            this.txtDevelopers.Name = "txtDevelopers";
            this.txtDevelopers.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDevelopers.Size = new System.Drawing.Size(200, 96);
            this.txtDevelopers.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(152, 184);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 3;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(237, 184);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 4;
            // 
            // ConditionDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(320, 216);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.ddlLanguage);
            this.Controls.Add(this.lblLabel);
            this.Controls.Add(this.txtLabel);
            this.Controls.Add(this.lblDevelopers);
            this.Controls.Add(this.txtDevelopers);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConditionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        #endregion

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            StatCondition condition = Application.Condition;
            // The box is a DropDownList, so its text is always one of the listed entries; only the
            // leading empty entry gives length zero, and it is stored as null.
            condition.Language = (ddlLanguage.Text.Length == 0) ? null : ddlLanguage.Text;
            // The label is trimmed, and text that is only spaces becomes null; for example "  v1.0
            // " is stored as "v1.0".
            condition.Label = (txtLabel.Text.Trim().Length == 0) ? null : txtLabel.Text.Trim();
            // The list is cleared and refilled in place, so any holder of this condition sees the
            // new developers. For example, the lines "a", "" and " b " become a and b, because
            // blank lines are dropped and each name is trimmed.
            condition.DevList.Clear();
            foreach (string developer in txtDevelopers.Lines)
            {
                if (developer.Trim().Length > 0)
                {
                    condition.DevList.Add(developer.Trim());
                }
            }
            // Setting DialogResult before Close makes ShowDialog return OK; Cancel closes without
            // touching the condition at all.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
