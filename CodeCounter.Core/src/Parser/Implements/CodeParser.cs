using System;
using CodeCounter.Core.Common;

namespace CodeCounter.Core.Parser.Implements
{
	/// <summary>
	/// CodeParser 的摘要说明。
	/// </summary>
	public class CodeParser : IParser
	{
		private string language;
		protected ParserConfig config;
		// 行是否脏
		private bool isLineDirty  = false;
		// 标记行是否注释状态开始
		private bool isLineCommentBegin = false;
		// 之前存在块注释
		private bool isBlockCommentBefore = false;
		// 块注释被脏了
		private bool isBlockCommentAfterDirty = false;
		
		public CodeParser(ParserConfig config)
		{
			this.config = config;
		}
		/// <summary>
		/// 是否匹配
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		/// <param name="pattern"></param>
		/// <returns></returns>
		private bool IsEqual(string code, ref int index,string pattern)
		{
			// Case-sensitive here, while the array overload compares ignoring case.
			if(pattern!=null && string.Compare(code,index,pattern,0,pattern.Length)==0)
			{
				// On a match the index moves past the pattern, so a matching check also consumes
				// it.
				index += pattern.Length;
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// 是否匹配
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		/// <param name="patterns"></param>
		/// <returns></returns>
		private int IsEqual(string code, ref int index, string[] patterns)
		{
			if(patterns!=null)
			{
				// The first pattern in config order wins, so a longer marker must come before any
				// prefix of it. The returned position picks the matching end marker at the same
				// position in the paired array.
				for(int i=0;i<patterns.Length;i++)
				{
					if (string.Compare(code,index,patterns[i],0,patterns[i].Length,true)==0)
					{
						index += patterns[i].Length;
						return i;
					}
				}
			}
			return -1;		
		}
		/// <summary>
		/// 判断是否是换行符
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		private int IsNewLine(string code, ref int index)
		{
			return IsEqual(code,ref index,config.NewLine);
		}
		/// <summary>
		/// 判断是否字符串
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		private int IsNormalStringBegin(string code,ref int index)
		{
			return IsEqual(code,ref index,config.NormalStringBegin);
		}
		/// <summary>
		/// 判断是否字符串
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		private int IsPureStringBegin(string code,ref int index)
		{
			return IsEqual(code,ref index,config.PureStringBegin);
		}
		/// <summary>
		/// 判断是否块注释
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		private int IsBlockCommentBegin(string code,ref int index)
		{
			return IsEqual(code,ref index,config.BlockCommentBegin);
		}
		/// <summary>
		/// 判断是否行注释
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		private int IsLineComment(string code,ref int index)
		{
			return IsEqual(code,ref index,config.LineComment);
		}
		/// <summary>
		/// 判断是否继续行标志
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		private int IsContinueLineMark(string code,ref int index)
		{
			return IsEqual(code,ref index,config.ContinueLineMark);
		}
		/// <summary>
		/// 解析块注释
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		/// <param name="result"></param>
		/// <param name="commentEndMark"></param>
		/// <returns></returns>
		private void ParseBlockComment(string code,ref int index,StatResult result,string commentEndMark)
		{
			int length = code.Length;
			while(index<length)
			{
				// 是块注释结束标志
				if(IsEqual(code,ref index,commentEndMark))
				{
					return;
				}
				else
				{
					// 是换行符
					if(IsNewLine(code,ref index)>=0)
					{
						// A newline inside a block comment ends the current line, which EndLine
						// counts, and counts the next line as one comment line.
						EndLine(result);
						isLineDirty = false;
						isBlockCommentAfterDirty = false;
						isBlockCommentBefore = true;
						result.BlockCommentLines++;
						continue;
					}
					index++;
				}
			}
			return;
		}
		/// <summary>
		/// 解析行注释
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		/// <param name="result"></param>
		/// <param name="isLineDirty"></param>
		/// <returns></returns>
		private void ParseLineComment(string code,ref int index,StatResult result,bool isLineDirty)
		{
			int length = code.Length;
			while(index<length)
			{
				// 是换行符
				if(IsNewLine(code,ref index)>=0)
				{
					// A comment after code on the same line counts that line as code, not as a
					// comment.
					if(isLineDirty)
					{
						result.CodeLines++;
					}
					return;
				}
				index++;
			}
			if(isLineDirty)
			{
				result.CodeLines++;
			}
			return;
		}
		/// <summary>
		/// 解析字符串
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		/// <param name="result"></param>
		/// <param name="stringEndMark"></param>
		/// <param name="isPureString"></param>
		private void ParseString(string code,ref int index,StatResult result,string stringEndMark,bool isPureString)
		{
			int length = code.Length;
			while(index<length)
			{
				// 字符串转义符, 当纯字符内容时略过此项
				if(!isPureString && IsEqual(code,ref index,config.TransferredMeaning) >=0)
				{
					index++;
					continue;
				}// 是字符串结束
				else if(IsEqual(code,ref index,stringEndMark))
				{
					// Newlines inside a string are consumed without counting, so a multi-line
					// string counts as the single line it ends on.
					return;
				}
				index++;
			}
			return;
		}
		/// <summary>
		/// 跳过空格（空格和制表符将忽略）
		/// </summary>
		/// <param name="code"></param>
		/// <param name="index"></param>
		private void Skip(string code,ref int index)
		{
			int length = code.Length;
			while (index<length)
			{	
				if(code[index]!=' ' && code[index]!='\x09')
				{
					break;
				}
				index++;
			}
		}
		/// <summary>
		/// 后缀名是否匹配
		/// </summary>
		/// <param name="extName"></param>
		/// <returns></returns>
		public bool CanParse(string extName)
		{
			bool isOK=false;
			for(int i=0;i<config.Extensions.Length;i++)
			{
				if(extName.ToUpper()==config.Extensions[i].ToUpper())
				{
					isOK=true;
					break;
				}
			}
			return isOK;
		}
		/// <summary>
		/// 解析代码
		/// </summary>
		/// <param name="code"></param>
		/// <returns></returns>
		public StatResult Parse(string code)
		{
			// 初始化结果
			StatResult result = new StatResult();
			// 获取代码长度
			int length = code.Length;
			// Line state lives in fields, so Parse resets it each time and one instance must not
			// run two parses at once.
			isLineDirty				= false;
			isLineCommentBegin		= false;
			isBlockCommentBefore	= false;
			isBlockCommentAfterDirty= false;
			// 当前匹配结果
			int matchIndex			= 0;
			// 当前位置
			int index				= 0;
			while(index < length)
			{
				// 如果行是空的 则 跳过空格 制表符
				Skip(code,ref index);
				// 如果是字符串
				if((matchIndex = IsNormalStringBegin(code,ref index)) >=0)
				{
					isLineDirty = true;
					if(isBlockCommentBefore){
						isBlockCommentAfterDirty = true;
					}
					ParseString(code,ref index,result,config.NormalStringEnd[matchIndex],false);
					continue;
				}// 如果是真正的字符串
				else if((matchIndex = IsPureStringBegin(code,ref index)) >=0)
				{
					isLineDirty = true;
					if(isBlockCommentBefore){
						isBlockCommentAfterDirty = true;
					}
					ParseString(code,ref index,result,config.PureStringEnd[matchIndex],true);
					continue;
				}// 如果是块注释
				else if((matchIndex = IsBlockCommentBegin(code,ref index)) >=0)
				{
					if(!isLineDirty)
					{// 行非脏
						// A block comment that opens on a clean line counts that line as comment;
						// after code, EndLine counts it as code.
						result.BlockCommentLines++;
						isBlockCommentBefore = true;
					}
					ParseBlockComment(code,ref index,result,config.BlockCommentEnd[matchIndex]);
					continue;
				}// 如果是行注释
				else if((matchIndex = IsLineComment(code,ref index)) >=0)
				{
					// 行非脏
					if(!isLineDirty)
					{
						isLineCommentBegin = true;
						result.LineCommentLines++;
					}
					ParseLineComment(code,ref index,result,isLineDirty);
					// ParseLineComment already consumed the newline and counted the line, so the
					// state is reset here rather than in EndLine, with EndLine's block comment step.
					if(isBlockCommentAfterDirty && isBlockCommentBefore)
					{
						result.BlockCommentLines--;
					}
					isLineDirty = false;
					isLineCommentBegin = false;
					isBlockCommentBefore = false;
					isBlockCommentAfterDirty = false;
					continue;
				}// 如果是继续行标志
				else if((matchIndex = IsContinueLineMark(code,ref index)) >=0)
				{
					// A continuation mark swallows the following newline, joining the two physical
					// lines into one counted line.
					IsNewLine(code,ref index);
					continue;
				}// 如果是换行
				else if((matchIndex = IsNewLine(code,ref index)) >=0)
				{
					EndLine(result);
					isLineDirty          = false;
					isBlockCommentBefore = false;
					isBlockCommentAfterDirty = false;
					continue;
				}
				else
				{
					isLineDirty = true;
					if(isBlockCommentBefore){
						isBlockCommentAfterDirty = true;
					}
					index++;
					continue;
				}
			}
			// 如果结束时 这一行是脏的或者块注释脏了，需要做最后统计
			EndLine(result);
			return result;
		}
		private void EndLine(StatResult result)
		{
			//  行脏
			if(isLineDirty  && ! isLineCommentBegin)
			{
				result.CodeLines++;
			}
			//  如果 块注释被脏了
			if(isBlockCommentAfterDirty    && isBlockCommentBefore)
			{
				// A line that ends a block comment and then holds code was counted as comment, so
				// that count is taken back. The code count comes from isLineDirty.
				result.BlockCommentLines--;
			}
		}
		public string Language
		{
			set { language = value; }
			get { return language; }
		}
	}
}
