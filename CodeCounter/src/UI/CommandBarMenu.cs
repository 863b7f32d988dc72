namespace CodeCounter.UI
{
    /// <summary>
    /// Drop-down menu of a CommandBar; fill it through Items.
    /// </summary>
    public class CommandBarMenu : System.Windows.Forms.ToolStripMenuItem
    {
        private CommandBarItemCollection items;

        public CommandBarMenu(string text) : base(text)
        {
            this.items = new CommandBarItemCollection(this.DropDownItems);
        }

        public CommandBarItemCollection Items
        {
            get { return items; }
        }
    }
}
