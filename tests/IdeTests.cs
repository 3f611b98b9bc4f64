/*
 * Drives the IDE's main window by calling its handlers and private methods by name and reading its
 * private fields, then checks the editor text, code pages, menus and files on disk. Steps holds
 * the moves the tests share: a fresh temp folder, setting a member by name, filling the input
 * panel, answering modal dialogs while a call runs, and a run with auto save off. Most tests call
 * NewFile first and again at the end, and those that touch the ini file or a temp folder put it
 * back or delete it.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	/// <summary>Steps of the main window's jobs that the tests below share.</summary>
	static class Steps
	{
		public static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "idetest" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Tries a property first, then a field of that name, public or not, instance or static, so
		/// private state such as fileName or needToSave can be set directly.
		/// </summary>
		public static void Set(object o, string name, object value)
		{
			const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
			Ide.Do(() => {
				PropertyInfo p = o.GetType().GetProperty(name, All);
				if (p != null) p.SetValue(o, value, null);
				else o.GetType().GetField(name, All).SetValue(o, value);
			});
		}

		/// <summary>
		/// A missing key gives null, which tests use to check that a module is gone; keys are lower
		/// case, so module "Lib" is found as "lib".
		/// </summary>
		public static CCodePage Page(string name) { return Ide.Do(() => (CCodePage)((Hashtable)Ide.Get(Ide.Form, "htCodePages"))[name]); }

		public static MenuItem Menu(string field) { return (MenuItem)Ide.Get(Ide.Form, field); }

		/// <summary>Types a value into the input panel that the handler opens and closes it.</summary>
		public static void Input(string handler, string value)
		{
			// Order matters: the handler shows the panel, the value goes into txtInput, and only
			// then does btnCloseInput_Click close the panel and act on it.
			Ide.Call(handler, null, null);
			Ide.Do(() => ((TextBox)Ide.Get(Ide.Form, "txtInput")).Text = value);
			Ide.Call("btnCloseInput_Click", null, null);
		}

		/// <summary>Runs a on the IDE's thread and answers the modal dialogs it opens, in turn.</summary>
		public static void Answer(Action a, params DialogResult[] answers)
		{
			// BeginInvoke queues a on the form's thread and returns at once, leaving this thread
			// free to answer the modal dialogs that hold a until they close.
			IAsyncResult r = Ide.Form.BeginInvoke(a);
			Form last = null;
			// At most 200 polls 50 ms apart, about ten seconds; it stops early once a has finished
			// or every answer is used, n counting the answers given.
			for (int i = 0, n = 0; i < 200 && !r.IsCompleted && n < answers.Length; i++) {
				Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && f != last);
				if (d != null) {
					// Answers go out in the order dialogs appear, skipping the one just answered:
					// Yes, Cancel gives Yes to the first dialog and Cancel to the one after it.
					DialogResult answer = answers[n++];
					last = d;
					// A file dialog takes OK only from its own button.
					Ide.Do(() => { if (d.AcceptButton != null && answer == DialogResult.OK) d.AcceptButton.PerformClick(); else d.DialogResult = answer; });
				}
				Thread.Sleep(50);
			}
			// EndInvoke waits for a to end and rethrows what it threw, so a failing handler fails
			// the test.
			Ide.Form.EndInvoke(r);
		}

		/// <summary>Runs the program (File > Run) without the auto save and gives its message box text.</summary>
		public static string Run(string code)
		{
			// Auto save is turned off through its own handler and back on in finally, even if the
			// run throws.
			bool autoSave = Ide.Do(() => Menu("mnuAutoSave").Checked);
			if (autoSave) Ide.Call("mnuAutoSave_Click", null, null);
			try {
				Ide.Do(() => Ide.Editor.Text = code);
				return Ide.Dialog(() => Ide.Call("button1_Click", null, null));
			}
			finally {
				if (autoSave) Ide.Call("mnuAutoSave_Click", null, null);
			}
		}
	}

	public class FileTests
	{
		[Fact]
		public void SaveThenOpenFromTheRecentFilesGivesBackEachModule()
		{
			string dir = Steps.TempDir();
			// Eight hex digits of a new GUID make the name unique, so the recent-files lookup by
			// name below finds exactly one entry.
			string file = Path.Combine(dir, "p" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".sbp");
			string mainCode = "Sub Globals\r\n\tDim x\r\nEnd Sub\r\n\r\nSub App_Start\r\n Form1.Show\r\nEnd Sub\r\n";
			string mainDesign = "Sub designer\r\naddform(Form1,\"Form1\",\"\",255,255,255)@\r\nend sub\r\n";
			string libCode = "Sub Globals\r\nEnd Sub\r\nPublic Sub Twice(a)\r\n Return a * 2\r\nEnd Sub";
			string libDesign = "Sub designer\r\naddform(Form2,\"Second\",\"\",1,2,3)@\r\nend sub\r\n";
			try {
				Ide.Call("NewFile");
				Ide.Do(() => CRunner.b4pDir = dir);
				// With fileName set, mnuSave_Click saves there without asking for a name, so no
				// dialog needs answering.
				Steps.Set(Ide.Form, "fileName", file);
				Steps.Input("mnuAddNewModule_Click", "Lib");
				Ide.Do(() => {
					CCodePage main = Steps.Page("main"), lib = Steps.Page("lib");
					main.Text = mainCode;
					main.pageDesignText = mainDesign;
					main.alForms.Add("Form1");
					lib.Text = libCode;
					lib.pageDesignText = libDesign;
				});
				Ide.Call("mnuSave_Click", null, null);
				Assert.True(File.Exists(Path.Combine(dir, "Lib.bas")));

				Ide.Call("NewFile");
				Assert.Null(Steps.Page("lib"));
				// menuItem1 lists recent files by file name only; Single fails the test unless
				// exactly one matches, and that item is passed on as the sender.
				MenuItem recent = Ide.Do(() => Steps.Menu("menuItem1").MenuItems.Cast<MenuItem>().Single(m => m.Text == Path.GetFileName(file)));
				Ide.Call("mnuRecentFile_Click", recent, null);

				Assert.Equal(file, Ide.Get(Ide.Form, "fileName"));
				Ide.Do(() => {
					Assert.Equal(mainCode, Steps.Page("main").Text);
					Assert.Equal(mainDesign, Steps.Page("main").pageDesignText);
					Assert.Equal(new object[] { "Form1" }, Steps.Page("main").alForms.Cast<object>());
					Assert.Equal(libCode, Steps.Page("lib").Text);
					Assert.Equal(libDesign, Steps.Page("lib").pageDesignText);
					Assert.Contains("twice", Steps.Page("lib").intellipromptPublicSubs.Cast<string>().Select(s => s.ToLower()));
				});
			}
			finally {
				Ide.Call("NewFile");
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void YesThenCancellingTheSaveAsKeepsTheChanges()
		{
			// The ini in the program folder is shared with normal use, so its text is kept here
			// and restored afterwards, or deleted if it did not exist.
			string ini = Path.Combine(CReturnPath.AppPath(), "b4pV6.8.ini");
			string before = File.Exists(ini) ? File.ReadAllText(ini) : null;
			try {
				Ide.Call("NewFile");
				Ide.Do(() => Ide.Editor.Text = "Sub Kept\r\nEnd Sub");
				// Yes answers the first dialog and Cancel the one that follows; the editor text
				// must survive, and closing the window the same way must cancel the close.
				Steps.Answer(() => Ide.Call("mnuNew_Click", null, null), DialogResult.Yes, DialogResult.Cancel);
				Assert.Equal("Sub Kept\r\nEnd Sub", Ide.Do(() => Ide.Editor.Text));
				var closing = new System.ComponentModel.CancelEventArgs();
				Steps.Answer(() => Ide.Call("Form1_Closing", null, closing), DialogResult.Yes, DialogResult.Cancel);
				Assert.True(closing.Cancel);
			}
			finally {
				if (before == null) File.Delete(ini); else File.WriteAllText(ini, before);
				Ide.Call("NewFile");
			}
		}
	}

	public class ModuleTests
	{
		[Fact]
		public void AModuleIsAddedListedWithItsSubsAndRemoved()
		{
			string dir = Steps.TempDir();
			try {
				Ide.Call("NewFile");
				Ide.Do(() => CRunner.b4pDir = dir);
				Steps.Input("mnuAddNewModule_Click", "Extra");
				MenuItem modules = Steps.Menu("mnuModulesList");
				Ide.Do(() => {
					// A new module becomes the current page, its sub menu lists only Globals, and
					// the module list shows its name in upper case.
					Assert.Same(Steps.Page("extra"), Ide.Form.currentPage);
					Assert.Equal(new[] { "Globals" }, Steps.Page("extra").menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
					Assert.Contains("EXTRA", modules.MenuItems.Cast<MenuItem>().Select(m => m.Text));
				});

				Steps.Answer(() => Ide.Call("mnuRemoveModule_Click", null, null), DialogResult.Yes);
				Ide.Do(() => {
					Assert.Null(Steps.Page("extra"));
					Assert.Same(Steps.Page("main"), Ide.Form.currentPage);
					Assert.DoesNotContain("EXTRA", modules.MenuItems.Cast<MenuItem>().Select(m => m.Text.ToUpper()));
				});
				Ide.Call("SaveModule", Path.Combine(dir, "Calc.bas"), Steps.Page("main"));
				// Clearing needToSave first lets the last check show that adding Calc.bas set it
				// again.
				Steps.Set(Ide.Form, "needToSave", false);
				Ide.Do(() => ((OpenFileDialog)Ide.Get(Ide.Form, "openFileDialog1")).FileName = Path.Combine(dir, "Calc.bas"));
				Steps.Answer(() => Ide.Call("mnuAddExistingModule_Click", null, null), DialogResult.OK);
				Assert.True((bool)Ide.Get(Ide.Form, "needToSave") && Steps.Page("calc") != null);
			}
			finally {
				Ide.Call("NewFile");
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void AModuleFileThatDoesNotLoadIsNotWrittenOver()
		{
			string dir = Steps.TempDir(), notes = Path.Combine(dir, "Notes.bas");
			try {
				Ide.Call("NewFile");
				Ide.Do(() => CRunner.b4pDir = dir);
				File.WriteAllText(notes, "Sub Globals\r\nEnd Sub\r\n");
				Ide.Do(() => ((OpenFileDialog)Ide.Get(Ide.Form, "openFileDialog1")).FileName = notes);
				// The first OK accepts the open dialog and the second answers the dialog that
				// follows; the project save must then leave Notes.bas as written.
				Steps.Answer(() => Ide.Call("mnuAddExistingModule_Click", null, null), DialogResult.OK, DialogResult.OK);
				Ide.Call("SaveFile", Path.Combine(dir, "p.sbp"));
				Assert.Equal("Sub Globals\r\nEnd Sub\r\n", File.ReadAllText(notes));
			}
			finally {
				Ide.Call("NewFile");
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void AModuleNameMustBeFreeAndStartWithALetter()
		{
			string dir = Steps.TempDir();
			try {
				Ide.Call("NewFile");
				Ide.Do(() => CRunner.b4pDir = dir);
				File.WriteAllText(Path.Combine(dir, "Old.bas"), "");
				// "2nd" starts with a digit and "MAIN" is the main module's name in other case;
				// "Old" is refused because Old.bas already exists in the folder.
				Assert.Contains("Invalid value.", Ide.Dialog(() => Steps.Input("mnuAddNewModule_Click", "2nd")));
				Assert.Contains("Invalid value.", Ide.Dialog(() => Steps.Input("mnuAddNewModule_Click", "MAIN")));
				Assert.Contains("already exists", Ide.Dialog(() => Steps.Input("mnuAddNewModule_Click", "Old")));
				Assert.Equal(1, Ide.Do(() => Ide.Form.htCodePages.Count));
				// With an empty program folder the add is refused with this message.
				Assert.Contains("save source code first", Ide.Dialog(() => { CRunner.b4pDir = ""; Ide.Call("mnuAddNewModule_Click", null, null); }));
			}
			finally {
				Ide.Do(() => ((Panel)Ide.Get(Ide.Form, "pnlInput")).Visible = false);
				Ide.Call("NewFile");
				Directory.Delete(dir, true);
			}
		}
	}

	public class EditingTests
	{
		[Fact]
		public void FindSelectsTheNextMatchAndWrapsAround()
		{
			Ide.Call("NewFile");
			Ide.Do(() => {
				Ide.Editor.Text = "Sub A\r\nEnd sub\r\nSUB B";
				Ide.Editor.SelectionStart = 0;
				((TextBox)Ide.Get(Ide.Form, "txtFind")).Text = "sub";
			});
			// Search ignores case and starts past the caret: from 0 it skips the match at 0, finds
			// "sub" in "End sub" at 11, "SUB" at 16, then wraps to 0, each time selecting three
			// characters.
			int[] found = new int[3];
			for (int i = 0; i < 3; i++) {
				Ide.Call("btnFind_Click", null, null);
				found[i] = Ide.Do(() => Ide.Editor.SelectionStart);
			}
			Assert.Equal(new[] { 11, 16, 0 }, found);
			Assert.Equal(3, Ide.Do(() => Ide.Editor.SelectionLength));
			Ide.Call("NewFile");
		}

		[Fact]
		public void UntabTurnsEachLeadingTabIntoASpace()
		{
			Ide.Call("NewFile");
			// Only tabs before a line's first other character change, one space each: "\t\tIf"
			// gets two spaces, while the tab inside "y = 1\tz" stays.
			Ide.Do(() => Ide.Editor.Text = "Sub A\r\n\t\tIf x Then\r\n\ty = 1\tz\r\nEnd Sub");
			Ide.Call("mnuUnTab_Click", null, null);
			Assert.Equal("Sub A\r\n  If x Then\r\n y = 1\tz\r\nEnd Sub", Ide.Do(() => Ide.Editor.Text));
			Ide.Call("NewFile");
		}

		[Fact]
		public void HelpForAMemberCallAtThePageStartThrowsNothing()
		{
			Ide.Call("NewFile");
			// Each text has a dot with no plain word before it: at the page start, after a closing
			// parenthesis, or in a chain that starts with a dot; the caret goes to the end, as
			// after typing.
			foreach (string text in new[] { ".b", "(a).b", ".x.b" })
				Ide.Do(() => { Ide.Editor.Text = text; Ide.Editor.Select(text.Length, 0); Steps.Page("main").SmartHelp('('); });
			Assert.Equal("", Ide.Do(() => Ide.Form.txtDesc.Text));
			Ide.Call("NewFile");
		}

		[Fact]
		public void ADotInALongTextLooksBackOneWordOnly()
		{
			Ide.Call("NewFile");
			// Each repeat is 28 characters, so the text is 56,004 long with " a.b" last; the
			// one-second bound tells a one-word look-back from a scan of all of it.
			string text = string.Concat(Enumerable.Repeat("Sub S\r\n x = 1 + 2\r\nEnd Sub\r\n", 2000)) + " a.b";
			Ide.Do(() => { Ide.Editor.Text = text; Ide.Editor.Select(text.Length, 0); });
			var watch = System.Diagnostics.Stopwatch.StartNew();
			Ide.Call("ShowControlProperties");
			Assert.InRange(watch.ElapsedMilliseconds, 0, 1000);
			Ide.Call("NewFile");
		}

		[Fact]
		public void CutCopyAndPasteGoThroughTheClipboard()
		{
			Ide.Call("NewFile");
			// Trace: cutting "World" leaves "Hello "; pasting at 0 gives "WorldHello "; copying
			// the first two characters "Wo" and pasting them at the end gives "WorldHello Wo".
			Ide.Do(() => { Ide.Editor.Text = "Hello World"; Ide.Editor.Select(6, 5); });
			Ide.Call("menuItemCut_Click", null, null);
			Assert.Equal("Hello ", Ide.Do(() => Ide.Editor.Text));
			Ide.Do(() => Ide.Editor.Select(0, 0));
			Ide.Call("menuItemPaste_Click", null, null);
			Ide.Do(() => Ide.Editor.Select(0, 2));
			Ide.Call("menuItemCopy_Click", null, null);
			Ide.Do(() => Ide.Editor.Select(Ide.Editor.Text.Length, 0));
			Ide.Call("menuItemPaste_Click", null, null);
			Assert.Equal("WorldHello Wo", Ide.Do(() => Ide.Editor.Text));
			Ide.Call("NewFile");
		}

		[Fact]
		public void TheParenKeyTypesAndShowsTheKeywordsHelp()
		{
			Ide.Call("NewFile");
			bool smartHelp = (bool)Ide.Get(Ide.Form, "smartHelp");
			if (!smartHelp) Ide.Call("mnuSmartHelp_Click", null, null);
			Ide.Do(() => { Ide.Editor.Text = "Sub A\r\n Msgbox"; Ide.Editor.Select(Ide.Editor.Text.Length, 0); });
			Ide.Call("mnuKeysOP_Click", null, null);
			Assert.StartsWith("MSGBOX (String", Ide.Do(() => Ide.Form.txtDesc.Text));
			Ide.Call("mnuKeysQ_Click", null, null);
			Ide.Call("mnuKeysCP_Click", null, null);
			Assert.Equal("Sub A\r\n Msgbox(\")", Ide.Do(() => Ide.Editor.Text));
			if (!smartHelp) Ide.Call("mnuSmartHelp_Click", null, null);
			Ide.Call("NewFile");
		}
	}

	public class SettingsTests
	{
		[Fact]
		public void CommandLineArgumentsReachArgs()
		{
			Ide.Call("NewFile");
			try {
				// Quotes group words and a double space adds no empty argument: one "two three"
				// four gives three arguments, one, two three and four.
				Steps.Input("mnuCommandLine_Click", "one \"two three\"  four");
				string shown = Steps.Run("Sub Globals\r\nEnd Sub\r\nSub App_Start\r\n Msgbox(ArrayLen(args()) & \"|\" & args(0) & \"|\" & args(1) & \"|\" & args(2))\r\nEnd Sub\r\n");
				Assert.Equal("3|one|two three|four", shown);
			}
			finally {
				Steps.Input("mnuCommandLine_Click", "");
				Ide.Call("NewFile");
			}
		}

		[Fact]
		public void AnUnassignedVariableReadsEmptyOnlyWhenTheCheckIsOff()
		{
			string code = "Sub Globals\r\nEnd Sub\r\nSub App_Start\r\n Msgbox(\"v=\" & zz & \"|\")\r\nEnd Sub\r\n";
			Ide.Call("NewFile");
			bool check = Ide.Do(() => Steps.Menu("mnuCheckUnassigned").Checked);
			try {
				if (!check) Ide.Call("mnuCheckUnassigned_Click", null, null);
				// With the check on, the run stops at zz with this message; with it off, zz reads
				// as an empty string, so the box shows "v=|".
				Assert.Contains("used before it is assigned", Steps.Run(code));
				Ide.Call("mnuCheckUnassigned_Click", null, null);
				Assert.Equal("v=|", Steps.Run(code));
			}
			finally {
				if (Ide.Do(() => Steps.Menu("mnuCheckUnassigned").Checked) != check) Ide.Call("mnuCheckUnassigned_Click", null, null);
				Ide.Call("NewFile");
			}
		}

		[Fact]
		public void SettingsAndRecentFilesAreKeptInTheIni()
		{
			string ini = Path.Combine(CReturnPath.AppPath(), "b4pV6.8.ini");
			string before = File.Exists(ini) ? File.ReadAllText(ini) : null;
			float size = Ide.Do(() => Ide.Editor.Font.Size);
			ArrayList recent = (ArrayList)Ide.Get(Ide.Form, "recentFiles");
			try {
				Ide.Call("mnuWordWrap_Click", null, null);
				Ide.Call("mnuAutoSave_Click", null, null);
				Steps.Input("mnuFontSize_Click", "13");
				Ide.Call("AddRecentFile", "/somewhere/kept.sbp");
				bool wrap = Ide.Do(() => Ide.Editor.WordWrap), autoSave = Ide.Do(() => Steps.Menu("mnuAutoSave").Checked);
				Ide.Call("SaveINI");

				Ide.Call("mnuWordWrap_Click", null, null);
				Ide.Call("mnuAutoSave_Click", null, null);
				Ide.Do(() => recent.Clear());
				Ide.Call("LoadINI");

				Assert.Equal(wrap, Ide.Do(() => Ide.Editor.WordWrap));
				Assert.Equal(autoSave, Ide.Do(() => Steps.Menu("mnuAutoSave").Checked));
				Assert.Equal(13f, Ide.Do(() => Ide.Editor.Font.Size));
				Assert.Contains("kept.sbp", Ide.Do(() => Steps.Menu("menuItem1").MenuItems.Cast<MenuItem>().Select(m => m.Text)));
			}
			finally {
				if (before == null) File.Delete(ini); else File.WriteAllText(ini, before);
				// LoadINI brought back the toggled states, so one more toggle each returns them to
				// where the test found them.
				Ide.Call("mnuWordWrap_Click", null, null);
				Ide.Call("mnuAutoSave_Click", null, null);
				Steps.Input("mnuFontSize_Click", size.ToString(System.Globalization.CultureInfo.InvariantCulture));
				Ide.Do(() => recent.Remove("/somewhere/kept.sbp"));
				Ide.Call("UpdateRecentFiles");
			}
		}
	}
}
