using System.Windows.Forms;
namespace CodeCounter.UI
{
    /// <summary>
    /// Menu bar or toolbar, built on the framework's ToolStrip; fill it through Items.
    /// </summary>
    public class CommandBar : System.Windows.Forms.ToolStrip
    {
        private CommandBarItemCollection items;

        public CommandBar(CommandBarStyle style)
        {
            this.items = new CommandBarItemCollection(base.Items);
            this.GripStyle = ToolStripGripStyle.Hidden;
            if (style == CommandBarStyle.Menu)
            {
                this.RenderMode = ToolStripRenderMode.System;
            }
        }

        public new CommandBarItemCollection Items
        {
            get { return items; }
        }
    }
}
