/*
 * Drives the program's forms and dialogs directly. Controls are found by name, clicks are made
 * with PerformClick, and results are read back from the forms, from the static
 * Application.Condition or from an exported CSV. The constructor runs before each test and loads
 * the English texts and the shipped parser config, because the windows read both while they are
 * built. Tests that change shared static state put it back in finally blocks.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CodeCounter.Core.Internal;
using CodeCounter.Core.Internal.Visitors;
using CodeCounter.Core.Utility;
using CodeCounter.UI;
using CodeCounter.Utility;
using Xunit;

namespace CodeCounter.Tests
{
	/// <summary>
	/// The program's windows and dialogs, as Application joins them.
	/// </summary>
	public class ProgramTests
	{
		public ProgramTests()
		{
			Localization.Language = "English";
			Localization.Init();
			ParserTests.InitShippedConfig();
			// Tried behind the licence check, as the program is: the trial must still run.
			Assert.True(AuthorizeHelper.IsActivated() || !AuthorizeHelper.IsOverDue());
		}

		/// <summary>
		/// Searches child controls at any depth and takes the first match; a wrong name throws on
		/// the index.
		/// </summary>
		private static T Find<T>(Control form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		private static string[] RunAndExport(string folder, StatCondition condition)
		{
			ApplicationWindow window = new ApplicationWindow();
			window.Browser.PathList.Add(new FileListItem(folder));
			window.MainWindow.Run(window.Browser.PathList, new StatVisitor(condition));
			// The CSV is written into the counted folder only after Run, so it doesn't count
			// itself.
			string csv = Path.Combine(folder, "out.csv");
			window.MainWindow.Export(csv);
			return File.ReadAllLines(csv);
		}

		[Fact]
		public void ApplicationBuildsTheMainWindowFromTheShippedConfig()
		{
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "codecounter.config"),
				Path.Combine(System.Windows.Forms.Application.StartupPath, "codecounter.config"), true);
			// Reads Application's private applicationWindow field by reflection to reach the
			// window it built.
			ApplicationWindow window = (ApplicationWindow)typeof(Application)
				.GetField("applicationWindow", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new Application());
			ArrayList texts = new ArrayList();
			foreach (ToolStripMenuItem menu in ((ToolStrip)window.MenuBar).Items)
			{
				texts.Add(menu.Text + ":" + menu.DropDownItems.Count);
			}
			Assert.Equal(new[] { "File:5", "Statistic:3", "Help:1" }, texts.ToArray());
			Assert.Equal(6, ((ToolStrip)window.ToolBar).Items.Count);
			Assert.Equal("Ready", window.StatusBar.Panels[0].Text);
		}

		[Fact]
		public void SourceListRemovesTheSelectedEntries()
		{
			Browser browser = new ApplicationWindow().Browser;
			browser.PathList.Add(new FileListItem("a"));
			browser.PathList.Add(new FileListItem("b"));
			Find<ListBox>(browser, "pathListBox").SelectedIndex = 0;
			// This test expects item 3 of the source list's strip to be the button that removes
			// the selected entries.
			Find<ToolStrip>(browser, "toolStrip").Items[3].PerformClick();
			Assert.Equal("b", ((FileListItem)browser.PathList[0]).Path);
			Assert.Single(browser.PathList);
		}

		[Fact]
		public void OpenVSSDatabaseDialogOpensTheDatabaseOfItsIniFile()
		{
			string ini = CoreTests.Write(CoreTests.NewFolder(), "srcsafe.ini", "");
			OpenVSSDatabaseDialog dialog = new OpenVSSDatabaseDialog();
			dialog.Show();
			Find<TextBox>(dialog, "txtSrcSafeIni").Text = ini + ".missing";
			// Open's FileNotFoundException passes out of PerformClick, and the dialog stays open
			// for the second try.
			Assert.Throws<FileNotFoundException>(() => Find<Button>(dialog, "btnOK").PerformClick());
			Find<TextBox>(dialog, "txtSrcSafeIni").Text = ini;
			Find<Button>(dialog, "btnOK").PerformClick();
			Assert.Equal(ini, dialog.Database.SrcSafeIni);
			Assert.Equal("$/", dialog.Database.get_VSSItem("$/", false).Spec);
		}

		[Fact]
		public void RunListsEveryFileAndATotalThatExportWritesAsCsv()
		{
			string folder = CoreTests.NewFolder();
			CoreTests.Write(folder, "sub/a.cs", "int a; // x\n/* y */\n");
			CoreTests.Write(folder, "b, c.txt", "one\n\"two\"\n");
			Assert.Equal(new[] {
				"\"Path\",\"Language\",\"Developer\",\"Code\",\"Block Comment\",\"Line Comment\",\"Comment\",\"Total Lines\"",
				"\"" + Path.Combine(folder, "sub", "a.cs") + "\",\"C#\",\"\",\"1\",\"1\",\"0\",\"1\",\"2\"",
				"\"" + Path.Combine(folder, "b, c.txt") + "\",\"Text\",\"\",\"2\",\"0\",\"0\",\"0\",\"2\"",
				"\"Total\",\"\",\"\",\"3\",\"1\",\"0\",\"1\",\"4\"" },
				RunAndExport(folder, new StatCondition()));
		}

		[Fact]
		public void ConditionDialogOkChangesWhatARunCounts()
		{
			string folder = CoreTests.NewFolder();
			CoreTests.Write(folder, "a.cs", "int a;\n");
			CoreTests.Write(folder, "b.txt", "one\n");
			ConditionDialog dialog = new ConditionDialog();
			dialog.Show();
			Find<ComboBox>(dialog, "ddlLanguage").SelectedItem = "Text";
			// A blank label becomes null. The developer box is split by line, with empty lines
			// dropped and names trimmed.
			Find<TextBox>(dialog, "txtLabel").Text = " ";
			Find<TextBox>(dialog, "txtDevelopers").Text = "alice\r\n\r\nbob ";
			Find<Button>(dialog, "btnOK").PerformClick();
			try
			{
				Assert.Equal(DialogResult.OK, dialog.DialogResult);
				Assert.Null(Application.Condition.Label);
				Assert.Equal(new[] { "alice", "bob" }, Application.Condition.DevList.ToArray());
				// The export holds a header, b.txt and the total. The Text language drops a.cs,
				// and the developer list keeps b.txt, a plain file with no developer.
				Assert.Equal(3, RunAndExport(folder, Application.Condition).Length);
			}
			finally
			{
				// Application.Condition is static, so the changes are undone for the tests that
				// follow.
				Application.Condition.Language = null;
				Application.Condition.DevList.Clear();
			}
		}

		[Fact]
		public void ConflictDialogListsEveryExtensionAndLanguage()
		{
			// Rows keep the order of the given pairs, with the language in the second column.
			ConflictDialog dialog = new ConflictDialog(new ArrayList { new[] { ".cs", "C#" }, new[] { ".cs", "Java" } });
			ListView view = Find<ListView>(dialog, "conflictView");
			Assert.Equal(2, view.Items.Count);
			Assert.Equal("Java", view.Items[1].SubItems[1].Text);
			Assert.Equal(DialogResult.No, Find<Button>(dialog, "btnNo").DialogResult);
		}

		[Fact]
		public void LocalizationLoadsBothShippedLanguagesWithTheSameNames()
		{
			Localization.Language = "Chinese";
			Localization.Init();
			Assert.Equal("运行", Localization.GetString("Run"));
			ArrayList names = new ArrayList();
			// Element names are joined in document order, so both files must hold the same texts
			// in the same order.
			foreach (string language in new[] { "English", "Chinese" })
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, language + ".xml"));
				string list = "";
				foreach (XmlNode node in doc.DocumentElement.SelectNodes("*"))
				{
					list += node.Name + " ";
				}
				names.Add(list);
			}
			Assert.Equal(names[0], names[1]);
		}

		[Fact]
		public void ActivationDialogRefusesAWrongKeyAndLetsTheTrialRun()
		{
			File.Delete(Path.Combine(System.Windows.Forms.Application.StartupPath, "CodeCounter.dll"));
			Assert.False(AuthorizeHelper.IsActivated());
			ActivationDialog dialog = new ActivationDialog();
			dialog.Show();
			// The dialog shows the installation key. A wrong activation key keeps it from OK and
			// shows a message, while the trial button closes it with OK.
			Assert.Equal(AuthorizeHelper.GetInstallationKey(), Find<TextBox>(dialog, "txtInstallationKey").Text);
			Find<TextBox>(dialog, "txtActivationKey").Text = "AAAAAAAAAAAAAAAA";
			Find<Button>(dialog, "btnActivate").PerformClick();
			Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
			Assert.Equal("The activation key is wrong.", Find<Label>(dialog, "lblMessage").Text);
			Find<Button>(dialog, "btnTrial").PerformClick();
			Assert.Equal(DialogResult.OK, dialog.DialogResult);
		}

		[Fact]
		public void ExceptionManagerShowsAnExceptionOfTheProgram()
		{
			string shown = null;
			// The message box blocks, but its modal loop still runs this timer. Its single tick
			// reads the title of the last open form and closes it, so the test needs no click.
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate {
				timer.Stop();
				FormCollection forms = System.Windows.Forms.Application.OpenForms;
				Form box = forms[forms.Count - 1];
				shown = box.Text;
				box.Close();
			};
			timer.Start();
			ExceptionManager.Attach();
			try
			{
				System.Windows.Forms.Application.OnThreadException(new InvalidOperationException("lost"));
			}
			finally
			{
				// Detached in finally, so the static handlers don't reach other tests.
				ExceptionManager.Detach();
			}
			Assert.Equal("CodeCounter", shown);
		}
	}
}
