/*
 * Walks a file system path for a visitor. A directory recurses into its subdirectories first, then
 * its files, and only files are passed to Visit, so directories themselves are never visited. A
 * path that exists as neither is skipped silently.
 */
using System.IO;
namespace CodeCounter.Core.Internal.Elements
{
	/// <summary>
	/// FileElement的摘要说明。
	/// 
	/// </summary>
	public class FileElement : IElement
	{
		private string path;
		public FileElement(string path)
		{
			this.path = path;
		}
		public void Accept(IVisitor visitor)
		{
			if (File.Exists(path) || Directory.Exists(path))
			{
				if ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
				{
					foreach (string sub in Directory.GetDirectories(path))
					{
						FileElement element = new FileElement(sub);
						element.Accept(visitor);
					}
					foreach (string file in Directory.GetFiles(path))
					{
						FileElement element = new FileElement(file);
						element.Accept(visitor);
					}
				}
				else
				{
					visitor.Visit(this);
				}
			}
		}
		public string Path
		{
			get
			{
				return path;
			}
		}
	}
}
