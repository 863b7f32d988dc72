/*
 * Counts lines for each visited file and raises AfterVisit with the result. Local files are parsed
 * where they are; SourceSafe file items are first fetched into TempPath, then parsed, made
 * writable and deleted. Projects, filtered-out items and files with no matching parser raise
 * nothing.
 */
using System;
using System.IO;
using CodeCounter.Core.Common;
using CodeCounter.Core.Internal.Elements;
using CodeCounter.Core.Parser;
using SourceSafeTypeLib;
namespace CodeCounter.Core.Internal.Visitors
{
	/// <summary>
	/// StatVisitor 的摘要说明。
	/// </summary>
	public class StatVisitor : IVisitor
	{
		public event VisitHandler AfterVisit;
		private StatResult  result;
		private StatCondition        statCondition;
		public StatVisitor(StatCondition statCondition)
		{
			result         = new StatResult();
			this.statCondition           = statCondition;
			AfterVisit    += new VisitHandler(OnVisit);
		}
		protected  void OnVisit(IElement element, StatResult result)
		{
		}
		/// <summary>
		/// 获取文件扩展名
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private string GetExtension(string path)
		{
			if(path==null)
			{
				return null;
			}
			// Returns the text from the last dot, dot included: "a\src\b.cs" gives ".cs", a name
			// without a dot gives an empty string, and a dot in a folder name, as in
			// "v1.2\readme", yields ".2\readme".
			int extentionIndex=path.LastIndexOf('.');
			if(extentionIndex >=0 && extentionIndex < path.Length)
			{
				return path.Substring(extentionIndex);
			}
			else
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// 读取代码文件
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private string GetSource(string path)
		{
			StreamReader reader = new StreamReader(path);
			try
			{
				return reader.ReadToEnd();
			}
			catch (IOException ex)
			{
				throw ex;
			}
			finally
			{
				reader.Close();
			}
		}
		/// <summary>
		/// 分析代码文件
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private  StatResult AnalyzeFile(string path)
		{
			IParser parser        = null;
			StatResult fResult = null;
			string extention      = GetExtension(path);
			//没有限制语言时
			if(statCondition.Language==null)
			{
				//获取解析器
				parser = Configuration.GetParser(extention);
			}//有限制，查找满足语言限制和后缀限制的解析器
			else
			{
				// With a language set, the parser used is the first one in load order whose
				// Language equals it exactly and that lists the extension, not the one registered
				// for that extension.
				foreach(IParser p in Configuration.Parsers)
				{
					if(p.Language==statCondition.Language &&
						p.CanParse(extention))
					{
						parser = p;
						break;
					}
				}
			}
			//如果有解析器
			if(parser!=null)
			{
				//获取代码文本
				fResult = parser.Parse(GetSource(path));
				//设置语言
				fResult.Language = parser.Language;
			}
			return fResult;
		}
		private string GetToTempPath(IVSSItem item)
		{
			string path =statCondition.TempPath+item.Name;
			item.Get(ref path,0);
			return path;
		}
		private string GetVSSFile(IVSSItem item,out string developer)
		{
			string ret     = null;
			developer=null;
			if(statCondition.Label==null)
			{
				int ver = item.VersionNumber;
				bool getOK = false;
				foreach (IVSSVersion v in item.get_Versions(0))
				{
					// Only the version whose number equals the item's current one is considered;
					// the developer is reported only when the filter lets it through.
					if(v.VersionNumber==ver && !getOK)
					{
						if(statCondition.DevList.Count==0 || statCondition.DevList.Contains(v.Username)) 
						{
							ret = GetToTempPath(item);
							developer=v.Username;
						}
						getOK=true;
					}
				}
			}
			else
			{
				bool labelOK = false;
				bool getOk = false;
				foreach (IVSSVersion v in item.get_Versions(0))
				{
					// Once a version with the label is seen, the first version from there whose
					// Spec matches is fetched through its own VSSItem. A rejected developer still
					// ends the search.
					if(v.Label.ToUpper()==statCondition.Label.ToUpper() && !labelOK)
					{
						labelOK=true;
					}
					if(labelOK && !getOk)
					{
						if(v.VSSItem!=null)
						{
							if(v.VSSItem.Spec.ToUpper()==item.Spec.ToUpper())
							{
								// 用户名是关键, 判断一次就行啦
								if(statCondition.DevList.Count==0 || statCondition.DevList.Contains(v.Username)) 
								{
									ret = GetToTempPath(v.VSSItem);
									developer=v.Username;
								}
								getOk=true;
							}
						}
					}
				}
			}
			return ret;
		}
		public void Visit(FileElement element)
		{
			StatResult result = AnalyzeFile(element.Path);
			if(result!=null)
			{
				result.Path = element.Path;
				AfterVisit(element, result);
			}
		}
		public void Visit(VSSElement element)
		{
			if(element.VSSItem.Type == (int)VSSItemType.VSSITEM_FILE)
			{
				string developer=null;
				string path  = GetVSSFile(element.VSSItem,out developer);
				if(path!=null) {
					try
					{
						StatResult result = AnalyzeFile(path);
						if(result!=null)
						{
							result.Developer  = developer;
							// Path reports the SourceSafe Spec rather than the temp file, and
							// Developer reports the version's user name.
							result.Path       = element.VSSItem.Spec;
							AfterVisit(element, result);
						}
					}
					finally
					{
						// 改变文件属性
						File.SetAttributes(path,FileAttributes.Normal);
						File.Delete(path);
					}
				}
			}
		}
	}
}
