/*
 * Builds a fixed-size About box whose label shows the product name and, on a second line, the
 * localized word for version followed by the version of the assembly running this code, for
 * example 1.2.0.0. The label, button and title texts are set after InitializeComponent, because
 * the controls do not exist before it runs. The single OK button is both AcceptButton and
 * CancelButton, so Enter, Escape and a click all close the box with DialogResult.OK.
 */
using System.Reflection;
namespace CodeCounter.UI
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public class AboutWindow : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.Button btnOK;
        private System.ComponentModel.Container components = null;

        public AboutWindow()
        {
            // Windows Form 设计器支持所必需的
            InitializeComponent();
            lblProduct.Text = "CodeCounter" + System.Environment.NewLine + Localization.GetString("Version") + " "
                + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            btnOK.Text = Localization.GetString("OK");
            Text = Localization.GetString("About");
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
            this.lblProduct = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.Location = new System.Drawing.Point(8, 8);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(264, 48);
            this.lblProduct.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(102, 64);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 0;
            // 
            // AboutWindow
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(280, 96);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
