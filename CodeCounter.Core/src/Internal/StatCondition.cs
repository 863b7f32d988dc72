/*
 * Filter settings shared by the visitors: a null Label means the current version, an empty DevList
 * means any developer, and a null Language means the parser is chosen by extension alone.
 */
using System.Collections;
namespace CodeCounter.Core.Internal
{
	/// <summary>
	/// StatCondition的摘要说明。
	/// </summary>
	public sealed class StatCondition
	{
		private string label;
		private ArrayList devList;
		private string language;
		private string tempPath;

		public StatCondition()
		{
			this.devList = new ArrayList();
			this.language = null;
			this.label = null;
		}

		public string TempPath
		{
			get
			{
				return tempPath;
			}
			set
			{
				tempPath=value;
				// Ensures one trailing backslash so that names can be appended: C:\tmp becomes
				// C:\tmp\, and null stays null.
				if(tempPath!=null && !tempPath.EndsWith("\\")) {
					tempPath+="\\";
				}
			}
		}
		public ArrayList DevList
		{
			get { return devList; }
		}

		public string Language
		{
			set { language = value; }
			get { return language; }
		}

		public string Label
		{
			set { label = value; }
			get { return label; }
		}
	}
}
