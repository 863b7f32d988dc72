using System;
using CodeCounter.Core.Common;

namespace CodeCounter.Core.Parser.Implements
{
	/// <summary>
	/// UnknownParser 的摘要说明。
	/// </summary>
	public class UnknownParser : IParser
	{
		private string language;
		/// <summary>
		/// 解析器配置
		/// </summary>
		protected ParserConfig config;

		public UnknownParser(ParserConfig config)
		{
			this.config = config;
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
			// 获取长度
			int length = code.Length;
			bool isLineDirty	= false;
			// Only the first non-newline character of a line is noted; the rest are stepped over.
			for(int i=0;i<length;i++)
			{
				// A newline counts a line even when it is blank, and only a final line without a
				// newline adds one more. IsEqual has moved past the newline, so i steps back for i++.
				if(IsEqual(code,ref i,config.NewLine)>=0)
				{
					result.CodeLines++;
					isLineDirty = false;
					i--;
					continue;
				}else if(!isLineDirty)
				{
					isLineDirty = true;
					continue;
				}
			}
			// 如果结束时 这一行是脏的
			if(isLineDirty)
			{
				result.CodeLines++;
			}
			return result;
		}
		public string Language
		{
			set { language = value; }
			get { return language; }
		}
	}
}
