/*
 * Hosts the desktop statistics program: Main picks the UI language, shows a splash window while
 * Init runs, and opens the main window only if Init returns true. The constructor loads the
 * configuration and builds the menu, toolbar and status bar, wiring the same click handlers into
 * both bars. Running a statistic or copying sources builds a visitor over the browser's path list,
 * and the visitor's callbacks write progress into the single status panel. One static
 * StatCondition, created in the static constructor, is shared by every visitor and exposed through
 * Condition.
 */
using System;
using System.Text;
using System.Windows.Forms;
namespace CodeCounter {
    using UI;
    using Core;
    using Utility;
    using Core.Common;
    using Core.Utility;
    using Core.Internal;
    using Core.Internal.Elements;
    using Core.Internal.Visitors;
    /// <summary>
    /// Code statistic program.
    /// </summary>
    public class Application {
        /// <summary>
        /// Window.
        /// </summary>
        private ApplicationWindow applicationWindow = null;
        /// <summary>
        /// Condition.
        /// </summary>
        private static StatCondition condition = null;
        /// <summary>
        /// Current status.
        /// </summary>
        private StatusBarPanel currentStatus = null;
        /// <summary>
        /// Config path.
        /// </summary>
        private string configPath = null;
        /// <summary>
        /// Splash window.
        /// </summary>
        private static SplashWindow splashWindow = null;
        /// <summary>
        /// Create the shared condition.
        /// </summary>
        static Application() {
            // The static constructor runs before Main's body, so the shared condition already
            // exists when any dialog or visitor reads it; its TempPath points at the per-user
            // local application data folder.
            condition = new StatCondition();
            condition.TempPath = Environment.GetFolderPath(
                Environment.SpecialFolder.LocalApplicationData);
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public Application() {
            // The configuration file lives beside the executable, and the window must exist before
            // the Init* calls below because they fill its MenuBar, ToolBar and StatusBar;
            // InitStatusBar has to finish before any visitor callback writes to currentStatus.
            this.configPath = System.Windows.Forms.Application.StartupPath + "\\codecounter.config";
            this.applicationWindow = new ApplicationWindow();
            Configuration.Init(configPath);
            this.InitMenuBar(this.applicationWindow.MenuBar);
            this.InitToolBar(this.applicationWindow.ToolBar);
            this.InitStatusBar(this.applicationWindow.StatusBar);
        }
        /// <summary>
        /// Start.
        /// </summary>
        public void Run() {
            System.Windows.Forms.Application.Run(this.applicationWindow);
        }
        /// <summary>
        /// Start work.
        /// </summary>
        private void Run_Click(object sender, EventArgs e) {
            // Nothing happens until the browser has a path list; the configuration is reloaded on
            // every run so edits to the file take effect without a restart.
            if (this.applicationWindow.Browser.PathList != null) {
                Configuration.Init(configPath);
                // The conflict dialog appears only when conflicts exist and no language has been
                // forced on the shared condition. No runs immediately, Yes runs only after the
                // condition dialog returns OK, and any other result runs nothing.
                if (Configuration.Conflicts.Count > 0
                    && Application.condition.Language == null) {
                    ConflictDialog dialog = new ConflictDialog(Configuration.Conflicts);
                    DialogResult result = dialog.ShowDialog();
                    if (result == DialogResult.No) {
                        this.Start(); return;
                    }
                    else if (result == DialogResult.Yes) {
                        ConditionDialog conditionDialog = new ConditionDialog();
                        if (conditionDialog.ShowDialog() == DialogResult.OK) {
                            this.Start(); return;
                        }
                    }
                } else {
                    this.Start();
                }
            }
        }
        /// <summary>
        /// Visitor after visit.
        /// </summary>
        private void visitor_AfterVisit(IElement element, StatResult result) {
            // Builds a status line such as "Parsing C:\src\a.cs" from the localized prefix and the
            // result path; the trailing newline is part of the panel text.
            StringBuilder builder = new StringBuilder();
            builder.Append(Localization.GetString("Parsing"));
            builder.Append(" ");
            builder.Append(result.Path);
            builder.Append(Environment.NewLine);
            this.currentStatus.Text = builder.ToString();
        }
        /// <summary>
        /// Visitor after get.
        /// </summary>
        private void visitor_AfterGet(IElement element, StatResult result) {
            // Same as visitor_AfterVisit but with the "Getting" prefix; it is attached only to the
            // GetVisitor in GetSource_Click.
            StringBuilder builder = new StringBuilder();
            builder.Append(Localization.GetString("Getting"));
            builder.Append(" ");
            builder.Append(result.Path);
            builder.Append(Environment.NewLine);
            this.currentStatus.Text = builder.ToString();
        }
        /// <summary>
        /// Start.
        /// </summary>
        private void Start() {
            // A fresh visitor is built for each run, so handlers never pile up on a reused
            // instance; it reads the shared condition, and MainWindow.Run walks the path list with
            // it.
            StatVisitor visitor = new StatVisitor(Application.condition);
            visitor.AfterVisit += new VisitHandler(this.visitor_AfterVisit);
            this.applicationWindow.MainWindow.Run(
                this.applicationWindow.Browser.PathList, visitor);
            // The panel goes back to "Ready" once MainWindow.Run returns, replacing the last
            // "Parsing" message.
            this.currentStatus.Text = "Ready";
        }
        /// <summary>
        /// Modify condition.
        /// </summary>
        private void Conditions_Click(object sender, EventArgs e) {
            // The dialog's result is ignored here; Run_Click is the place where an OK from
            // ConditionDialog decides whether a run starts.
            ConditionDialog dialog = new ConditionDialog();
            dialog.ShowDialog();
        }
        /// <summary>
        /// Click exit.
        /// </summary>
        private void Exit_Click(object sender, EventArgs e) {
            this.applicationWindow.Close();
        }
        /// <summary>
        /// Click about.
        /// </summary>
        private void About_Click(object sender, EventArgs e) {
            AboutWindow dialog = new AboutWindow();
            dialog.ShowDialog();
        }
        /// <summary>
        /// Export to csv file.
        /// </summary>
        private void Export_Click(object sender, EventArgs e) {
            // The filter comes from the localized "CSVFilter" string, and exporting happens only
            // on OK, so cancelling writes nothing.
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = Localization.GetString("CSVFilter");
            if (dialog.ShowDialog() == DialogResult.OK) {
                this.applicationWindow.MainWindow.Export(dialog.FileName);
            }
        }
        /// <summary>
        /// Get files from source.
        /// </summary>
        private void GetSource_Click(object sender, EventArgs e) {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = Localization.GetString("SelectFolder");
            // Both a chosen folder and a non-null path list are required; the chosen folder is
            // handed to the GetVisitor along with the shared condition.
            if (dialog.ShowDialog() == DialogResult.OK && this.applicationWindow.Browser.PathList != null) {
                GetVisitor visitor = new GetVisitor(Application.condition, dialog.SelectedPath);
                visitor.AfterVisit += new VisitHandler(this.visitor_AfterGet);
                IElement element = null;
                // File items become FileElement and VSS items become VSSElement, and each element
                // accepts the visitor so the AfterGet callback reports every path it handles.
                foreach (object item in this.applicationWindow.Browser.PathList) {
                    if (item is FileListItem) {
                        element = new FileElement((item as FileListItem).Path);
                    }
                    else if (item is VSSListItem) {
                        element = new VSSElement((item as VSSListItem).VSSItem);
                    }
                    if (element != null) {
                        element.Accept(visitor);
                    }
                }
                this.currentStatus.Text = "Ready";
            }
        }
        /// <summary>
        /// Init menu bar.
        /// </summary>
        /// <param name="menuBar">Menu bar.</param>
        private void InitMenuBar(CommandBar menuBar) {
            // Builds three menus, File, Statistic and Help, with localized captions; handlers are
            // shared with the toolbar so both routes behave identically.
            CommandBarMenu fileMenu = menuBar.Items.AddMenu(Localization.GetString("File"));
            fileMenu.Items.AddButton(ExtensionImageResource.Excel,
                Localization.GetString("Export"), new EventHandler(this.Export_Click));
            fileMenu.Items.AddSeparator();
            fileMenu.Items.AddButton(CommandBarImageResource.Open,
                Localization.GetString("GetSource"), new EventHandler(this.GetSource_Click));
            fileMenu.Items.AddSeparator();
            fileMenu.Items.AddButton(Localization.GetString("Exit"), new EventHandler(this.Exit_Click));

            CommandBarMenu statisticMenu = menuBar.Items.AddMenu(Localization.GetString("Statistic"));
            statisticMenu.Items.AddButton(CommandBarImageResource.Next,
                Localization.GetString("Run"), new EventHandler(this.Run_Click));
            statisticMenu.Items.AddSeparator();
            statisticMenu.Items.AddButton(CommandBarImageResource.Option,
                Localization.GetString("Conditions"), new EventHandler(this.Conditions_Click));

            CommandBarMenu helpMenu = menuBar.Items.AddMenu(Localization.GetString("Help"));
            helpMenu.Items.AddButton(Localization.GetString("About"), new EventHandler(this.About_Click));
        }
        /// <summary>
        /// Init toolbar.
        /// </summary>
        private void InitToolBar(CommandBar toolBar) {
            // Mirrors the menu commands except Exit and About, reusing the same click handlers.
            toolBar.Items.AddButton(CommandBarImageResource.Next,
                Localization.GetString("Run"), new EventHandler(this.Run_Click));
            toolBar.Items.AddButton(CommandBarImageResource.Option,
                Localization.GetString("Conditions"), new EventHandler(this.Conditions_Click));
            toolBar.Items.AddSeparator();
            toolBar.Items.AddButton(ExtensionImageResource.Excel,
                Localization.GetString("Export"), new EventHandler(this.Export_Click));
            toolBar.Items.AddSeparator();
            toolBar.Items.AddButton(CommandBarImageResource.Open,
                Localization.GetString("GetSource"), new EventHandler(this.GetSource_Click));
        }
        /// <summary>
        /// Init statusBar.
        /// </summary>
        private void InitStatusBar(StatusBar statusBar) {
            // A single text panel carries every status message; Spring makes it fill the bar's
            // free width, and ShowPanels must be true or the bar would show only its own Text
            // instead of the panel.
            this.currentStatus = new StatusBarPanel();
            this.currentStatus.Text = "Ready";
            this.currentStatus.Style = StatusBarPanelStyle.Text;
            this.currentStatus.AutoSize = StatusBarPanelAutoSize.Spring;
            statusBar.ShowPanels = true;
            statusBar.Panels.Add(this.currentStatus);
        }
        /// <summary>
        /// Show or hide splashWindow.
        /// </summary>
        internal static void ShowSplashWindow(bool isVisible) {
            // The window is created lazily on first use and then reused, so later calls only
            // toggle it.
            if (Application.splashWindow == null) {
                Application.splashWindow = new SplashWindow();
            }
            if (isVisible) {
                Application.splashWindow.Show();
                // Refresh forces an immediate paint because Main calls this before
                // Application.Run, when no message loop is pumping yet.
                Application.splashWindow.Refresh();
            }
            else {
                Application.splashWindow.Hide();
            }
        }
        /// <summary>
        /// Init all data.
        /// </summary>
        public static bool Init() {
            // Localization is initialised first so the activation dialog can show translated
            // strings.
            Localization.Init();

            // An activated install skips the dialog and keeps OK; otherwise only an OK from the
            // activation dialog lets Main go on to build the window.
            DialogResult result = DialogResult.OK;
            if (!AuthorizeHelper.IsActivated()) {
                ActivationDialog dialog = new ActivationDialog();
                result = dialog.ShowDialog();
            }
            return result == DialogResult.OK;
        }
        /// <summary>
        /// Condition.
        /// </summary>
        public static StatCondition Condition {
            // Read-only access to the static condition, the same instance every StatVisitor and
            // GetVisitor gets.
            get { return Application.condition; }
        }
        /// <summary>
        /// Main function.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            try {
                ExceptionManager.Attach();
                // The first command-line argument, if any, sets the UI language; with no arguments
                // the default "Chinese" is used.
                if (args.Length > 0) {
                    Localization.Language = args[0];
                } else {
                    Localization.Language = "Chinese";
                }
                // The splash stays visible only while Init runs, including any activation dialog,
                // and is hidden before the main window opens.
                Application.ShowSplashWindow(true);
                bool result = Application.Init();
                Application.ShowSplashWindow(false);
                if (result) {
                    Application application = new Application();
                    application.Run();
                }
                // Detach is reached only when nothing throws; any exception skips it and goes to
                // ExceptionManager.SendException.
                ExceptionManager.Detach();
            } catch (Exception e) {
                ExceptionManager.SendException(e);
            }
        }
    }
}
