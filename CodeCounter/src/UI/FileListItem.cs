namespace CodeCounter.UI
{
    /// <summary>
    /// Source list entry for a file or folder on disk.
    /// </summary>
    public class FileListItem
    {
        private string path;

        public FileListItem(string path)
        {
            this.path = path;
        }

        public string Path
        {
            get { return path; }
        }

        public override string ToString()
        {
            return path;
        }
    }
}
