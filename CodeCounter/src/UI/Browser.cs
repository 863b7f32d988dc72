/*
 * Builds the source list as a toolbar of four localized commands above a multi-select list box.
 * The add commands put FileListItem entries in the list for chosen files or a chosen folder, and
 * VSSListItem entries for an item picked in OpenVSSItemDialog. Remove takes out the selected
 * entries. PathList hands out the list box's own item collection, so callers see the live list. No
 * duplicate check is made, so adding the same path twice gives two entries.
 */
using System;
using System.Collections;
using System.Windows.Forms;
namespace CodeCounter.UI
{
    /// <summary>
    /// The source list: files, folders and SourceSafe items that Run and Get Source walk.
    /// </summary>
    public class Browser : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ListBox pathListBox;
        private System.ComponentModel.Container components = null;

        public Browser()
        {
            // Windows Form 设计器支持所必需的
            InitializeComponent();
            // The buttons are added after InitializeComponent, so their captions can come from
            // Localization; each has no image and is wired to one handler below.
            toolStrip.Items.Add(Localization.GetString("AddFile"), null, new EventHandler(this.AddFile_Click));
            toolStrip.Items.Add(Localization.GetString("AddFolder"), null, new EventHandler(this.AddFolder_Click));
            toolStrip.Items.Add(Localization.GetString("AddVSSItem"), null, new EventHandler(this.AddVSSItem_Click));
            toolStrip.Items.Add(Localization.GetString("Remove"), null, new EventHandler(this.Remove_Click));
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

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.pathListBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Name = "toolStrip";
            // 
            // pathListBox
            // 
            this.pathListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pathListBox.HorizontalScrollbar = true;
            this.pathListBox.IntegralHeight = false;
            this.pathListBox.Name = "pathListBox";
            this.pathListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.pathListBox.TabIndex = 0;
            // 
            // Browser
            // 
            this.Controls.Add(this.pathListBox);
            this.Controls.Add(this.toolStrip);
            this.Name = "Browser";
            this.Size = new System.Drawing.Size(240, 400);
            this.ResumeLayout(false);
        }
        #endregion

        private void AddFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // With Multiselect each chosen file becomes its own entry; cancelling the dialog adds
            // nothing.
            dialog.Multiselect = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                foreach (string fileName in dialog.FileNames)
                {
                    pathListBox.Items.Add(new FileListItem(fileName));
                }
            }
        }

        private void AddFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // A folder is stored as a FileListItem, just as a file is, and only one folder can
                // be picked per dialog.
                pathListBox.Items.Add(new FileListItem(dialog.SelectedPath));
            }
        }

        private void AddVSSItem_Click(object sender, EventArgs e)
        {
            OpenVSSItemDialog dialog = new OpenVSSItemDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Read through SelectedDatabase and SelectedPath: under Mono the closed dialog's
                // tree has no selected node left, so SelectedItem is null.
                foreach (SourceSafeTypeLib.IVSSDatabase database in OpenVSSItemDialog.VSSDatabaseList)
                {
                    // Databases are matched by their SrcSafeIni; if none matches, nothing is
                    // added, and each database whose SrcSafeIni matches adds its own entry.
                    if (database.SrcSafeIni == dialog.SelectedDatabase)
                    {
                        pathListBox.Items.Add(new VSSListItem(database.get_VSSItem(dialog.SelectedPath, false)));
                    }
                }
            }
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            // Copied first, because removing an item changes the selection being walked.
            ArrayList selected = new ArrayList(pathListBox.SelectedItems);
            foreach (object item in selected)
            {
                // Entries are removed by reference, so only the selected objects go, even when
                // another entry has the same path.
                pathListBox.Items.Remove(item);
            }
        }

        /// <summary>
        /// The entries of the source list, FileListItem or VSSListItem.
        /// </summary>
        public IList PathList
        {
            // This is the list box's own collection, so adding or removing through PathList also
            // changes what the list shows.
            get { return pathListBox.Items; }
        }
    }
}
