/*
 * Shows a borderless, centred splash form whose whole 420 by 220 client area is filled by a single
 * picture loaded from the form's resources.
 */
using System.Drawing;
using System.Windows.Forms;
namespace CodeCounter.UI
{
    public class SplashWindow : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox splashPicture;
        private System.ComponentModel.Container components = null;

        public SplashWindow()
        {
            // Windows Form 设计器支持所必需的
            InitializeComponent();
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
        /// <summary>
        /// The picture is read from the "splashPicture.Image" resource key, and Dock Fill stretches
        /// the box over the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SplashWindow));
            this.splashPicture = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // splashPicture
            // 
            this.splashPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splashPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splashPicture.Image = ((System.Drawing.Image)(resources.GetObject("splashPicture.Image")));
            this.splashPicture.Location = new System.Drawing.Point(0, 0);
            this.splashPicture.Name = "splashPicture";
            this.splashPicture.Size = new System.Drawing.Size(420, 220);
            this.splashPicture.TabIndex = 0;
            this.splashPicture.TabStop = false;
            // 
            // SplashWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(420, 220);
            this.Controls.Add(this.splashPicture);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
