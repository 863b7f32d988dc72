/*
 * Shows count results in a details list and writes them out as CSV. Run turns each source list
 * entry into a file or SourceSafe element and lets the visitor walk it. The visitor's AfterVisit
 * event adds one row per result and adds its counts to a running total, and Run appends the
 * total's row last. Export then reads the column titles and rows back out of the list. The column
 * order set in the constructor, the field order in AddRow and the CSV columns therefore all match.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CodeCounter.Core.Common;
using CodeCounter.Core.Internal;
using CodeCounter.Core.Internal.Elements;
using CodeCounter.Core.Internal.Visitors;
namespace CodeCounter.UI
{
    /// <summary>
    /// The results view: one row per counted file and a total row, exported as CSV.
    /// </summary>
    public class MainWindow : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ListView resultView;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Sum row of the current run; a new one replaces it at the start of each Run.
        /// </summary>
        private StatResult total;

        public MainWindow()
        {
            // Windows Form 设计器支持所必需的
            InitializeComponent();
            // Titles come from Localization, so its Init must have run before this control is
            // built. This order must match the fields written by AddRow.
            foreach (string name in new string[] { "Path", "Language", "Developer", "CodeLines",
                "BlockCommentLines", "LineCommentLines", "CommentLines", "Lines" })
            {
                resultView.Columns.Add(Localization.GetString(name), name == "Path" ? 300 : 80, HorizontalAlignment.Left);
            }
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
            this.resultView = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // resultView
            // 
            this.resultView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultView.FullRowSelect = true;
            this.resultView.GridLines = true;
            this.resultView.Name = "resultView";
            this.resultView.TabIndex = 0;
            this.resultView.View = System.Windows.Forms.View.Details;
            // 
            // MainWindow
            // 
            this.Controls.Add(this.resultView);
            this.Name = "MainWindow";
            this.Size = new System.Drawing.Size(560, 400);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Counts every entry of the source list with the visitor and lists the results.
        /// </summary>
        public void Run(IList pathList, StatVisitor visitor)
        {
            resultView.Items.Clear();
            total = new StatResult();
            total.Path = Localization.GetString("Total");
            visitor.AfterVisit += new VisitHandler(this.visitor_AfterVisit);
            foreach (object item in pathList)
            {
                IElement element = null;
                // An entry of any other type makes no element and is skipped.
                if (item is FileListItem)
                {
                    element = new FileElement((item as FileListItem).Path);
                }
                else if (item is VSSListItem)
                {
                    element = new VSSElement((item as VSSListItem).VSSItem);
                }
                if (element != null)
                {
                    element.Accept(visitor);
                }
            }
            AddRow(total);
        }

        private void visitor_AfterVisit(IElement element, StatResult result)
        {
            AddRow(result);
            total.CodeLines += result.CodeLines;
            total.BlockCommentLines += result.BlockCommentLines;
            total.LineCommentLines += result.LineCommentLines;
            // Paints the rows and the status text while the count goes on.
            System.Windows.Forms.Application.DoEvents();
        }

        private void AddRow(StatResult result)
        {
            resultView.Items.Add(new ListViewItem(new string[] { result.Path, result.Language, result.Developer,
                result.CodeLines.ToString(), result.BlockCommentLines.ToString(), result.LineCommentLines.ToString(),
                result.CommentLines.ToString(), result.Lines.ToString() }));
        }

        /// <summary>
        /// Writes the column titles and every row to a CSV file.
        /// </summary>
        public void Export(string fileName)
        {
            // Overwrites any existing file; Encoding.UTF8 starts the file with a byte order mark.
            using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                // One buffer, sized to the column count, is reused for the title line and for
                // every row, the total row included.
                string[] fields = new string[resultView.Columns.Count];
                for (int i = 0; i < fields.Length; i++)
                {
                    fields[i] = resultView.Columns[i].Text;
                }
                writer.WriteLine(ToCsv(fields));
                foreach (ListViewItem row in resultView.Items)
                {
                    for (int i = 0; i < fields.Length; i++)
                    {
                        fields[i] = row.SubItems[i].Text;
                    }
                    writer.WriteLine(ToCsv(fields));
                }
            }
        }

        /// <summary>
        /// Quotes every field and doubles any quote inside it, so commas and quotes stay within one
        /// field. For example, the fields b, c.txt and say "hi" become "b, c.txt","say ""hi""".
        /// </summary>
        private static string ToCsv(string[] fields)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < fields.Length; i++)
            {
                builder.Append(i == 0 ? "\"" : ",\"");
                builder.Append(fields[i].Replace("\"", "\"\""));
                builder.Append("\"");
            }
            return builder.ToString();
        }
    }
}
