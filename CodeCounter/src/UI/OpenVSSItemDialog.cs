/*
 * Shows a dialog for choosing a SourceSafe database from a drop-down and browsing its items in a
 * tree, then exposes the chosen item, its path and the database's SrcSafeIni value. Opened
 * databases sit in a static list shared by every instance, so connections added once appear the
 * next time the dialog opens. The combo box holds one entry per database, in list order, followed
 * by a final "New" entry that opens another dialog to add a connection. Tree nodes load lazily:
 * project nodes get a placeholder child, and expanding a node replaces its children with the real
 * items.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
namespace CodeCounter.UI
{
    public class OpenVSSItemDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static, so all instances share it; its order matches the first combo entries, which lets
        /// a combo index be used directly as an index into this list.
        /// </summary>
        private static ArrayList vssDatabaseList = new ArrayList();
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox ddlConnections;
        private System.Windows.Forms.TreeView vssTreeView;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Index of the database whose tree is shown; it starts at -1, so the first real selection
        /// always differs and triggers a refresh.
        /// </summary>
        private int currentIndex = -1;
        private string vssPath;
        private string selectedDatabase;

        /// <summary>
        /// Wraps a database so the combo box shows its SrcSafeIni value as text; IsExistDatabase
        /// and GetDatabaseIndex compare on that text.
        /// </summary>
        private sealed class VSSDatabaseListItem
        {
            private SourceSafeTypeLib.IVSSDatabase database;

            public VSSDatabaseListItem(SourceSafeTypeLib.IVSSDatabase database)
            {
                this.database = database;
            }

            public override string ToString()
            {
                if (database != null)
                    return database.SrcSafeIni;
                return string.Empty;
            }
        }

        public OpenVSSItemDialog()
        {
            // Windows Form 设计器支持所必需的
            InitializeComponent();
            InitVSSTreeView();
            InitVSSList();

            label1.Text = Localization.GetString("VSSConnections");
            btnOK.Text = Localization.GetString("OK");
            btnCancel.Text = Localization.GetString("Cancel");
            Text = Localization.GetString("OpenVSSItem");
        }

        private void InitVSSTreeView()
        {
            // Images are added in order, so indices 0 and 1 match NodeType.Project and
            // NodeType.File; CheckoutFile lands at 2, which no NodeType value names.
            vssTreeView.ImageList = new ImageList();
            vssTreeView.ImageList.Images.Add(TreeViewImageResource.Folder);
            vssTreeView.ImageList.Images.Add(TreeViewImageResource.File);
            vssTreeView.ImageList.Images.Add(TreeViewImageResource.CheckoutFile);
        }

        /// <summary>
        /// Rebuilds the entries from the static list and appends "New" last; the selection handler
        /// treats the last index as that entry.
        /// </summary>
        private void InitVSSList()
        {
            ddlConnections.Items.Clear();
            foreach (SourceSafeTypeLib.IVSSDatabase database in vssDatabaseList)
            {
                ddlConnections.Items.Add(new VSSDatabaseListItem(database));
            }
            ddlConnections.Items.Add(Localization.GetString("New"));
        }
        private void RefreshVSSTree()
        {
            // currentIndex is a combo index, valid here only because database entries come first
            // and in list order.
            SourceSafeTypeLib.IVSSDatabase database = vssDatabaseList[currentIndex] as SourceSafeTypeLib.IVSSDatabase;
            this.selectedDatabase = database.SrcSafeIni;
            vssTreeView.Nodes.Clear();
            // The root's text "$" starts every FullPath, so with the "/" separator a path reads
            // like "$/Src/Main.cs".
            vssTreeView.Nodes.Add(CreateTreeNode("$", database.get_VSSItem("$/", false), NodeType.Project));
        }
        /// <summary>
        /// Load sub items for a selected node.
        /// </summary>
        /// <param name="node">Selected tree node</param>
        private void LoadSubItems(TreeNode node)
        {
            // Nodes without an item in Tag, such as the placeholder, get no children.
            SourceSafeTypeLib.IVSSItem itemCollection = node.Tag as SourceSafeTypeLib.IVSSItem;
            if (itemCollection != null)
            {
                foreach (SourceSafeTypeLib.IVSSItem item in itemCollection.get_Items(false))
                {
                    // A project is shown as a folder; any other item type is shown as a file.
                    node.Nodes.Add(CreateTreeNode(item.Name, item, ((item.Type == (int)SourceSafeTypeLib.VSSItemType.VSSITEM_PROJECT) ? NodeType.Project : NodeType.File)));
                }
            }
        }

        private enum NodeType
        {
            Project = 0,
            File = 1
        }

        private TreeNode CreateTreeNode(string text, object tag, NodeType type)
        {
            // The enum value doubles as the image index for both the normal and selected states.
            TreeNode node = new TreeNode(text, (int)type, (int)type);
            node.Tag = tag;
            if (type == NodeType.Project)
            {
                // The placeholder makes the tree show an expand sign; BeforeExpand removes it
                // before adding real items.
                node.Nodes.Add(new TreeNode("Loading..."));
            }
            return node;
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
            this.vssTreeView = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ddlConnections = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // vssTreeView
            // 
            this.vssTreeView.ImageIndex = -1;
            this.vssTreeView.Location = new System.Drawing.Point(8, 40);
            this.vssTreeView.Name = "vssTreeView";
            this.vssTreeView.PathSeparator = "/";
            this.vssTreeView.SelectedImageIndex = -1;
            this.vssTreeView.Size = new System.Drawing.Size(440, 264);
            this.vssTreeView.TabIndex = 0;
            this.vssTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.vssTreeView_AfterSelect);
            this.vssTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.vssTreeView_BeforeExpand);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 24);
            this.label1.TabIndex = 1;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(272, 320);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 2;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(368, 320);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ddlConnections
            // 
            this.ddlConnections.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlConnections.Location = new System.Drawing.Point(120, 8);
            this.ddlConnections.Name = "ddlConnections";
            this.ddlConnections.Size = new System.Drawing.Size(328, 21);
            this.ddlConnections.TabIndex = 3;
            this.ddlConnections.SelectedIndexChanged += new System.EventHandler(this.ddlConnections_SelectedIndexChanged);
            // 
            // OpenVSSItemDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(458, 351);
            this.Controls.Add(this.ddlConnections);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.vssTreeView);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenVSSItemDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Case-insensitive match on the SrcSafeIni text; entries that are not VSSDatabaseListItem,
        /// such as "New", are skipped.
        /// </summary>
        private bool IsExistDatabase(string database)
        {
            foreach (object item in ddlConnections.Items)
            {
                if (item is VSSDatabaseListItem && item.ToString().ToUpper() == database.ToUpper())
                    return true;
            }
            return false;
        }

        private int GetDatabaseIndex(string database)
        {
            for (int i = 0; i < ddlConnections.Items.Count; i++)
            {
                if (ddlConnections.Items[i] is VSSDatabaseListItem && ddlConnections.Items[i].ToString().ToUpper() == database.ToUpper())
                    return i;
            }
            return -1;
        }

        private void ddlConnections_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The last entry is always "New"; if that dialog is not confirmed, nothing else
            // happens here.
            if (ddlConnections.SelectedIndex == ddlConnections.Items.Count - 1)
            {
                OpenVSSDatabaseDialog dlg = new OpenVSSDatabaseDialog();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (!IsExistDatabase(dlg.Database.SrcSafeIni))
                    {
                        vssDatabaseList.Add(dlg.Database);
                        InitVSSList();
                        // After the rebuild the new database sits at Count-2, just before "New";
                        // setting SelectedIndex re-raises this handler, whose else branch
                        // refreshes the tree.
                        ddlConnections.SelectedIndex = ddlConnections.Items.Count - 2;
                    }
                    else
                    {
                        // If this changes the selection, the re-raised handler already updates
                        // currentIndex and refreshes, so the check below then finds them equal and
                        // avoids a second refresh.
                        ddlConnections.SelectedIndex = GetDatabaseIndex(dlg.Database.SrcSafeIni);
                        if (ddlConnections.SelectedIndex != currentIndex)
                        {
                            currentIndex = ddlConnections.SelectedIndex;
                            RefreshVSSTree();
                        }
                    }
                }
            }
            else
            {
                if (ddlConnections.SelectedIndex != currentIndex)
                {
                    currentIndex = ddlConnections.SelectedIndex;
                    RefreshVSSTree();
                }
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (vssTreeView.SelectedNode != null)
            {
                // FullPath joins node texts with the tree's "/" separator.
                vssPath = vssTreeView.SelectedNode.FullPath;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void vssTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                btnOK.Enabled = true;
            }
            else
            {
                btnOK.Enabled = false;
            }
        }

        private void vssTreeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            // Clearing drops the placeholder and any earlier children, so every expand reloads
            // items from the database.
            e.Node.Nodes.Clear();
            LoadSubItems(e.Node);
        }

        public SourceSafeTypeLib.IVSSItem SelectedItem
        {
            get
            {
                if (vssTreeView.SelectedNode == null)
                    return null;
                // Read from the tree at call time, so unlike SelectedPath it does not depend on OK
                // having been clicked.
                return vssTreeView.SelectedNode.Tag as SourceSafeTypeLib.IVSSItem;
            }
        }

        public string SelectedPath
        {
            get { return vssPath; }
        }

        public static IList VSSDatabaseList
        {
            // Returns the shared static list itself, so changes made by callers show up in every
            // later dialog.
            get { return vssDatabaseList; }
        }

        public string SelectedDatabase
        {
            // Set by RefreshVSSTree whenever a database's tree is shown, not when OK is clicked.
            get { return selectedDatabase; }
        }
    }
}
