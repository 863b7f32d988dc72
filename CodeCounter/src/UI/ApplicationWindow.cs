/*
 * Creates the main window's controls (two CommandBars, a StatusBar, the Browser, a Splitter and
 * the MainWindow) and exposes each through a read-only property, so code outside the form can fill
 * the bars and read the source list and results. The form adds no handlers and keeps no state of
 * its own beyond these controls.
 */
namespace CodeCounter.UI
{
    /// <summary>
    /// The main form: menu bar and toolbar on top, the source list beside the results, and the
    /// status bar below. Application fills the bars.
    /// </summary>
    public class ApplicationWindow : System.Windows.Forms.Form
    {
        private CodeCounter.UI.CommandBar menuBar;
        private CodeCounter.UI.CommandBar toolBar;
        private System.Windows.Forms.StatusBar statusBar;
        private CodeCounter.UI.Browser browser;
        private System.Windows.Forms.Splitter splitter;
        private CodeCounter.UI.MainWindow mainWindow;
        private System.ComponentModel.Container components = null;

        public ApplicationWindow()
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
        /// Docking runs in reverse order of adding. The StatusBar takes the bottom edge first. The
        /// menu bar and then the toolbar take the top edge, with the toolbar below the menu. The
        /// browser takes 320 pixels on the left, the Splitter, docked left by default, sits just
        /// right of it, and mainWindow fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuBar = new CodeCounter.UI.CommandBar(CommandBarStyle.Menu);
            this.toolBar = new CodeCounter.UI.CommandBar(CommandBarStyle.ToolBar);
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.browser = new CodeCounter.UI.Browser();
            this.splitter = new System.Windows.Forms.Splitter();
            this.mainWindow = new CodeCounter.UI.MainWindow();
            this.SuspendLayout();
            // 
            // menuBar
            // 
            this.menuBar.Name = "menuBar";
            // 
            // toolBar
            // 
            this.toolBar.Name = "toolBar";
            // 
            // statusBar
            // 
            this.statusBar.Name = "statusBar";
            // 
            // browser
            // 
            this.browser.Dock = System.Windows.Forms.DockStyle.Left;
            this.browser.Name = "browser";
            this.browser.Size = new System.Drawing.Size(320, 400);
            // 
            // splitter
            // 
            this.splitter.Name = "splitter";
            // 
            // mainWindow
            // 
            this.mainWindow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainWindow.Name = "mainWindow";
            // 
            // ApplicationWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(960, 560);
            // Docking runs from the last control added to the first.
            this.Controls.Add(this.mainWindow);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.browser);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.menuBar);
            this.Controls.Add(this.statusBar);
            this.Name = "ApplicationWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CodeCounter";
            this.ResumeLayout(false);
        }
        #endregion

        public CodeCounter.UI.CommandBar MenuBar
        {
            get { return menuBar; }
        }

        public CodeCounter.UI.CommandBar ToolBar
        {
            get { return toolBar; }
        }

        public System.Windows.Forms.StatusBar StatusBar
        {
            get { return statusBar; }
        }

        public CodeCounter.UI.Browser Browser
        {
            get { return browser; }
        }

        public CodeCounter.UI.MainWindow MainWindow
        {
            get { return mainWindow; }
        }
    }
}
