/*
 * Contract for language parsers: turn source text into a StatResult, and answer by file extension.
 */
using CodeCounter.Core.Common;

namespace CodeCounter.Core.Parser
{
	public interface IParser
	{
		StatResult Parse(string code);

		bool CanParse(string extName);

		string Language{get;set;}
	}
}
