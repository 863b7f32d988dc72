namespace CodeCounter.UI
{
    /// <summary>
    /// Source list entry for a SourceSafe project or file, shown by its spec.
    /// </summary>
    public class VSSListItem
    {
        private SourceSafeTypeLib.IVSSItem item;

        public VSSListItem(SourceSafeTypeLib.IVSSItem item)
        {
            this.item = item;
        }

        public SourceSafeTypeLib.IVSSItem VSSItem
        {
            get { return item; }
        }

        public override string ToString()
        {
            return item.Spec;
        }
    }
}
