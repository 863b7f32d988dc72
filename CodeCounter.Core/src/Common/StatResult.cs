/*
 * Holds one file's line counts together with the path, developer and language they belong to. The
 * two derived properties are recomputed from the counters on every read.
 */
namespace CodeCounter.Core.Common
{
	/// <summary>
	/// StatResult 的摘要说明。
	/// </summary>
	public sealed class StatResult
	{
		/// <summary>
		/// 代码行数
		/// </summary>
		private int codeLines          = 0;
		/// <summary>
		/// 块注释行数
		/// </summary>
		private int blockCommentLines  = 0;
		/// <summary>
		/// 行注释行数
		/// </summary>
		private int lineCommentLines   = 0;
		/// <summary>
		/// 路径
		/// </summary>
		private string path       = string.Empty;
		/// <summary>
		/// 开发人员
		/// </summary>
		private string developer  = string.Empty;
		/// <summary>
		/// 编程语言
		/// </summary>
		private string language   = string.Empty;

		public StatResult()
		{
		}
		public string Path
		{
			get { return path; }
			set { path=value; }
		}
		public string Developer
		{
			get { return developer; }
			set { developer=value; }
		}
		public string Language
		{
			get { return language; }
			set { language=value; }
		}
		public int CodeLines
		{
			get { return codeLines; }
			set { codeLines=value; }
		}
		public int BlockCommentLines
		{
			get { return blockCommentLines; }
			set { blockCommentLines=value; }
		}
		public int LineCommentLines
		{
			get { return lineCommentLines; }
			set { lineCommentLines=value; }
		}

		public int CommentLines 
		{ 
			get { return blockCommentLines + lineCommentLines; }
		}
    
		public int Lines 
		{ 
			get { return blockCommentLines + lineCommentLines + codeLines; }
		}
	}
}
