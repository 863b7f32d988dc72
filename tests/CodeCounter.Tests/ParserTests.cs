/*
 * Checks line counting by the parsers of the shipped codecounter.config, which each case loads
 * again. That configuration is static, so test parallelization is turned off for the whole
 * assembly.
 */
using System.IO;
using CodeCounter.Core.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CodeCounter.Tests
{
	/// <summary>
	/// Counting rules of CodeParser and UnknownParser, through the shipped codecounter.config.
	/// </summary>
	public class ParserTests
	{
		internal static void InitShippedConfig()
		{
			Configuration.Init(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "codecounter.config"));
		}

		private static StatResult Parse(string extension, string code)
		{
			InitShippedConfig();
			return Configuration.GetParser(extension).Parse(code);
		}

		[Theory]
		[InlineData(".cs", "int x; /* c */\n", 1, 0, 0)]
		[InlineData(".cs", "int x; /* c\n d */\n", 1, 1, 0)]
		[InlineData(".cs", "x; /* c */ y;\n", 1, 0, 0)]
		[InlineData(".cs", "/* c */ y;\n/* a\n b */\n\n", 1, 2, 0)]
		[InlineData(".cs", "int x; /* a\n b */ y;\n", 2, 0, 0)]
		[InlineData(".cs", "a; // c\r\n// d\r\n", 1, 0, 1)]
		[InlineData(".cs", "/* a */ // b\nx;\n", 1, 1, 1)]
		[InlineData(".cs", "/* a */ x; // b\n", 1, 0, 0)]
		[InlineData(".cs", "s = \"/* a \\\" // b\";\n", 1, 0, 0)]
		[InlineData(".cs", "s = @\"c:\\\";\n/* c */\n", 1, 1, 0)]
		[InlineData(".c", "#define A \\\n  1\nint y;\n", 2, 0, 0)]
		public void CodeParserCountsCodeAndCommentLines(string extension, string code, int codeLines, int blockLines, int lineLines)
		{
			StatResult result = Parse(extension, code);
			Assert.Equal(new[] { codeLines, blockLines, lineLines },
				new[] { result.CodeLines, result.BlockCommentLines, result.LineCommentLines });
		}

		/// <summary>
		/// Every line counts, blank ones too, and a last line without a newline still counts.
		/// </summary>
		[Theory]
		[InlineData("a\nb\n", 2)]
		[InlineData("\n\n", 2)]
		[InlineData("a\r\nb", 2)]
		public void UnknownParserCountsEveryLine(string text, int lines)
		{
			Assert.Equal(lines, Parse(".txt", text).Lines);
		}
	}
}
