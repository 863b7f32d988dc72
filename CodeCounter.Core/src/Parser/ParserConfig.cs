namespace CodeCounter.Core.Parser
{
	/// <summary>
	/// ParserConfig 的摘要说明。
	/// </summary>
	public sealed class ParserConfig
	{
		/// <summary>
		/// Every array may be null when its tag is missing. Parsers treat null patterns as "no
		/// match", but CanParse dereferences Extensions.
		/// </summary>
		private string[] extensions;
		// 块注释起始符
		private string[] blockCommentBegin;
		// 块注释结束符
		private string[] blockCommentEnd;
		// 行注释标记符
		private string[] lineComment;
		// 继续下一行标记
		private string[] continueLineMark;
		// 换行符
		private string[] newLine;
		// 字符串起始符
		private string[] normalStringBegin;
		// 字符串结束符
		private string[] normalStringEnd;
		//定义字符串的单引号
		private string[] pureStringBegin;
		//定义字符串的单引号
		private string[] pureStringEnd;
		//字符串内部的转义符
		private string[]  transferredMeaning;
		public ParserConfig()
		{
		}
		/// <summary>
		/// 扩展名
		/// </summary>
		public string[] Extensions
		{
			set { extensions=value; }
			get { return extensions; }
		}
		/// <summary>
		/// 块注释起始符
		/// </summary>
		public string[] BlockCommentBegin
		{
			set { blockCommentBegin=value; }
			get { return blockCommentBegin; }
		}
		/// <summary>
		/// 块注释结束符
		/// </summary>
		public string[] BlockCommentEnd
		{
			// Read pairwise with BlockCommentBegin: the end mark at the same index closes that
			// opener.
			set { blockCommentEnd=value; }
			get { return blockCommentEnd; }
		}
		/// <summary>
		/// 行注释标记符
		/// </summary>
		public string[] LineComment
		{
			set { lineComment=value; }
			get { return lineComment; }
		}
		/// <summary>
		/// 继续下一行标记
		/// </summary>
		public string[] ContinueLineMark
		{
			set { continueLineMark=value; }
			get { return continueLineMark; }
		}
		/// <summary>
		/// 换行符
		/// </summary>
		public string[] NewLine
		{
			// Entries are literal newline strings already converted from the hex codes in the
			// file.
			set { newLine=value; }
			get { return newLine; }
		}
		/// <summary>
		/// 字符串起始符
		/// </summary>
		public string[] NormalStringBegin
		{
			// Paired by index with NormalStringEnd; the two arrays must be the same length and
			// order.
			set { normalStringBegin=value; }
			get { return normalStringBegin; }
		}
		/// <summary>
		/// 定义字符串的单引号起始符
		/// </summary>
		public string[] PureStringBegin
		{
			// Paired by index with PureStringEnd. Escapes are not honoured inside these strings.
			set{ pureStringBegin=value;}
			get { return pureStringBegin; }
		}
		/// <summary>
		/// 字符串结束符
		/// </summary>
		public string[] NormalStringEnd
		{
			set { normalStringEnd=value; }
			get { return normalStringEnd; }
		}
		/// <summary>
		/// 定义字符串的单引号结束符
		/// </summary>
		public string[] PureStringEnd
		{
			set{ pureStringEnd=value;}
			get { return pureStringEnd; }
		}
		/// <summary>
		/// 字符串内部的转义符
		/// </summary>
		public string[] TransferredMeaning
		{
			set { transferredMeaning=value; }
			get { return transferredMeaning; }
		}
	}
}
