/*
 * Tests the core counting, getting and licence code against real files on disk. Each test writes
 * its input under a new temporary folder, builds an element over it and walks it with a visitor.
 * Count turns each AfterVisit result into a text row and sorts the rows, so the order of visiting
 * doesn't matter. The SourceSafe database is a folder whose version files are named
 * name;number;user or name;number;user;label.
 */
using System;
using System.Collections;
using System.IO;
using CodeCounter.Core.Common;
using CodeCounter.Core.Internal;
using CodeCounter.Core.Internal.Elements;
using CodeCounter.Core.Internal.Visitors;
using CodeCounter.Core.Utility;
using SourceSafeTypeLib;
using Xunit;

namespace CodeCounter.Tests
{
	/// <summary>
	/// The core library's counting, getting and licence check, joined as the program joins them.
	/// </summary>
	public class CoreTests
	{
		internal static string NewFolder()
		{
			// The N format gives 32 hex digits without dashes, so each call gets a fresh folder;
			// the folders are not removed afterwards.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// The name may hold '/' subfolders, which are created first; the full path is returned.
		/// </summary>
		internal static string Write(string folder, string name, string text)
		{
			string path = Path.Combine(folder, name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
			return path;
		}

		/// <summary>
		/// Runs a StatVisitor over the element and returns "path|language|developer|code|block|line" rows.
		/// </summary>
		private static ArrayList Count(IElement element, StatCondition condition)
		{
			ParserTests.InitShippedConfig();
			ArrayList rows = new ArrayList();
			StatVisitor visitor = new StatVisitor(condition);
			visitor.AfterVisit += delegate(IElement e, StatResult r) {
				// Only the file name is kept, so the random temporary folder stays out of the row.
				// A plain file's developer is empty, which gives '||'.
				rows.Add(string.Join("|", Path.GetFileName(r.Path), r.Language, r.Developer,
					r.CodeLines.ToString(), r.BlockCommentLines.ToString(), r.LineCommentLines.ToString()));
			};
			element.Accept(visitor);
			rows.Sort();
			return rows;
		}

		[Fact]
		public void CountsAFolderWithTheLanguageCondition()
		{
			string folder = NewFolder();
			// The three lines are a line comment, a code line and a block comment, hence 1|1|1;
			// c.xyz yields no row.
			Write(folder, "sub/a.cs", "// a\nint a;\n/* b */\n");
			Write(folder, "b.txt", "one\ntwo\n");
			Write(folder, "c.xyz", "skipped\n");
			StatCondition condition = new StatCondition();
			Assert.Equal(new[] { "a.cs|C#||1|1|1", "b.txt|Text||2|0|0" },
				Count(new FileElement(folder), condition).ToArray());
			condition.Language = "Text";
			Assert.Equal(new[] { "b.txt|Text||2|0|0" }, Count(new FileElement(folder), condition).ToArray());
		}

		[Fact]
		public void CountsAndGetsASourceSafeDatabaseWithDeveloperAndLabel()
		{
			string db = NewFolder();
			Write(db, "srcsafe.ini", "");
			Write(db, "src/a.cs;1;alice", "int a;\n");
			Write(db, "src/a.cs;2;bob;Release1", "int a;\nint b;\n");
			Write(db, "src/a.cs;3;carol", "int a;\nint b;\nint c;\n");
			VSSDatabase database = new VSSDatabase();
			database.Open(Path.Combine(db, "srcsafe.ini"), "admin", "");
			VSSElement root = new VSSElement(database.get_VSSItem("$/", false));
			StatCondition condition = new StatCondition();
			condition.TempPath = NewFolder();

			// Only the newest version is counted: version 3, by carol, with three lines.
			Assert.Equal(new[] { "a.cs|C#|carol|3|0|0" }, Count(root, condition).ToArray());
			condition.DevList.Add("bob");
			// The developer filter looks at the user of the counted version, so bob's older
			// version doesn't bring the file back.
			Assert.Empty(Count(root, condition));
			condition.Label = "release1";
			// Label matching ignores case, so 'release1' selects version 2, by bob, with two
			// lines. The copies fetched for counting are gone from TempPath afterwards.
			Assert.Equal(new[] { "a.cs|C#|bob|2|0|0" }, Count(root, condition).ToArray());
			Assert.Empty(Directory.GetFiles(condition.TempPath));

			string target = NewFolder();
			root.Accept(new GetVisitor(condition, target));
			Assert.Equal("int a;\nint b;\n", File.ReadAllText(Path.Combine(target, "src", "a.cs")));
		}

		[Fact]
		public void ListsEveryParserOfAnExtensionClaimedTwice()
		{
			string config = Write(NewFolder(), "codecounter.config",
				"<ParserConfiguration>"
				+ "<Parser><Type>Code</Type><Name>A</Name><Extension>.x</Extension><NewLine>0A</NewLine></Parser>"
				+ "<Parser><Type>Unknown</Type><Name>B</Name><Extension>.X</Extension><NewLine>0A</NewLine></Parser>"
				+ "</ParserConfiguration>");
			Configuration.Init(config);
			// Extensions match regardless of case and are listed uppercased, one row per claiming
			// parser. The later parser, B, is the one that gets used.
			Assert.Equal(new[] { new[] { ".X", "A" }, new[] { ".X", "B" } }, Configuration.Conflicts);
			Assert.Equal("B", Configuration.GetParser(".x").Language);
		}

		[Fact]
		public void RefusesAWrongActivationKeyAndStartsTheTrial()
		{
			File.Delete(Path.Combine(System.Windows.Forms.Application.StartupPath, "CodeCounter.dll"));
			Assert.False(AuthorizeHelper.IsActivated());
			Assert.False(AuthorizeHelper.IsOverDue());
			AuthorizeHelper.UpdateActivationKey("AAAAAAAAAAAAAAAA");
			Assert.False(AuthorizeHelper.IsActivated());
		}
	}
}
