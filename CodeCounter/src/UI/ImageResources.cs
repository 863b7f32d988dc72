/*
 * Static 16 by 16 bitmaps, grouped into three classes by where the interface shows them: extension
 * icons, command bar buttons and tree view nodes. Each image is made once and shared by every
 * caller.
 */
using System.Drawing;
namespace CodeCounter.UI
{
    // Blank placeholder images for the program's art.

    public sealed class ExtensionImageResource
    {
        public static readonly Image Excel = new Bitmap(16, 16);
    }

    public sealed class CommandBarImageResource
    {
        public static readonly Image Open = new Bitmap(16, 16);
        public static readonly Image Next = new Bitmap(16, 16);
        public static readonly Image Option = new Bitmap(16, 16);
    }

    public sealed class TreeViewImageResource
    {
        public static readonly Image Folder = new Bitmap(16, 16);
        public static readonly Image File = new Bitmap(16, 16);
        public static readonly Image CheckoutFile = new Bitmap(16, 16);
    }
}
