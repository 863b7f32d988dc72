/*
 * Copies SourceSafe files into a local tree under targetPath that mirrors each element's path,
 * applying the label and developer filters of StatCondition. Every VSSElement, project or file,
 * raises AfterVisit with a StatResult that carries only the target path. FileElement visits do
 * nothing.
 */
using CodeCounter.Core.Common;
using CodeCounter.Core.Internal.Elements;
using SourceSafeTypeLib;
using System.IO;
namespace CodeCounter.Core.Internal.Visitors
{
	public class GetVisitor : IVisitor
	{
		public event VisitHandler AfterVisit;
		private StatCondition   statCondition;
		private string          targetPath;
		public GetVisitor(StatCondition statCondition,string targetPath)
		{
			this.statCondition   = statCondition;
			this.targetPath      = targetPath;
			// Subscribing the empty OnVisit keeps AfterVisit non-null, so Visit can raise it
			// without a check.
			AfterVisit      += new VisitHandler(OnVisit);
		}
		protected  void OnVisit(IElement element, StatResult result)
		{
		}
		private string GetToPath(IVSSItem item,string tarPath)
		{
			string path = tarPath;
			// Get may change path, so the value after the call is what is returned.
			item.Get(ref path,0);
			return path;
		}
		private string GetVSSFile(IVSSItem item,string tarPath)
		{
			string ret = null;
			if(statCondition.Label==null)
			{
				int ver = item.VersionNumber;
				bool getOK = false;
				foreach (IVSSVersion v in item.get_Versions(0))
				{
					if(v.VersionNumber==ver && !getOK)
					{
						if(statCondition.DevList.Count==0 || statCondition.DevList.Contains(v.Username)) 
						{
							ret = GetToPath(item,tarPath);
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
					// From the first version carrying the label, compared case-insensitively, the
					// first version at or after it whose item Spec matches decides the result.
					// getOk is set even when GetIt rejects the developer.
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
								ret=GetIt(v,tarPath);
								getOk=true;
							}
						}
					}
				}
			}
			return ret;
		}
		private string GetIt(IVSSVersion ver,string tarPath)
		{
			if(statCondition.DevList.Count==0 || statCondition.DevList.Contains(ver.Username)) 
			{
				return GetToPath(ver.VSSItem,tarPath);
			}
			return null;
		}
		public void Visit(FileElement element)
		{}

		public void Visit(VSSElement element)
		{
			string targetFilePath = Path.Combine(targetPath, element.Path);
			if(element.VSSItem.Type == (int)VSSItemType.VSSITEM_FILE)
			{
				GetVSSFile(element.VSSItem,targetFilePath);
			}
			StatResult result = new StatResult();
			result.Path       = targetFilePath;
			AfterVisit(element, result);
		}
	}
}
