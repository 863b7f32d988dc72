/*
 * Walks a SourceSafe item tree for a visitor in pre-order: each item, project or file, is passed
 * to Visit before its children. Child paths join the parent path and the item name with a
 * backslash, starting from the root item's name, as in root\src\a.cs.
 */
using SourceSafeTypeLib;
namespace CodeCounter.Core.Internal.Elements
{
	/// <summary>
	/// VSSElement的摘要说明。
	/// </summary>
	public class VSSElement : IElement
	{
		private IVSSItem item;
		private string path;
		public VSSElement(IVSSItem item)
		{
			this.item = item;
			path = item.Name;
		}

		private VSSElement(IVSSItem item,string parent)
		{
			this.item = item;
			if(parent.Trim().Length==0)
			{
				path= item.Name;
			}
			else
			{
				path= parent+"\\"+item.Name;
			}
		}
		public void Accept(IVisitor visitor)
		{
			visitor.Visit(this);
			if(item.Type==(int)VSSItemType.VSSITEM_PROJECT)
			{
				foreach(IVSSItem subItem in item.get_Items(false))
				{
					VSSElement element = new VSSElement(subItem,path );
					element.Accept(visitor);
				}
			}
		}
		public IVSSItem VSSItem
		{
			get
			{
				return item;
			}
		}
		public string Path
		{
			get { return path; }
		}
	}
}
