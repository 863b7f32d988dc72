using System;
using System.Drawing;
using System.Windows.Forms;
namespace CodeCounter.UI
{
    /// <summary>
    /// Items of a CommandBar or CommandBarMenu: menus, buttons and separators. A button is a
    /// menu item in a menu and a tool button on a toolbar.
    /// </summary>
    public class CommandBarItemCollection
    {
        private ToolStripItemCollection items;

        public CommandBarItemCollection(ToolStripItemCollection items)
        {
            this.items = items;
        }

        public CommandBarMenu AddMenu(string text)
        {
            CommandBarMenu menu = new CommandBarMenu(text);
            items.Add(menu);
            return menu;
        }

        public void AddButton(Image image, string text, EventHandler handler)
        {
            items.Add(text, image, handler);
        }

        public void AddButton(string text, EventHandler handler)
        {
            items.Add(text, null, handler);
        }

        public void AddSeparator()
        {
            items.Add(new ToolStripSeparator());
        }
    }
}
