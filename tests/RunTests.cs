/*
 * Exercises File > Run end to end: each test types a program into a new main page line by line as
 * keystrokes, runs it, expects no dialog, and reads the main module's globals from the runner. The
 * field initializers record the auto save and unassigned-check states, the constructor turns auto
 * save off and the check on, and Dispose restores both and starts a new file. xUnit makes a new
 * instance for each test, so this wraps every test.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	/// <summary>File > Run: the program in the editor is compiled and run, and its globals read back.</summary>
	public class RunTests : IDisposable
	{
		readonly bool autoSave = Ide.Do(() => Steps.Menu("mnuAutoSave").Checked), checkUnassigned = Ide.Do(() => Steps.Menu("mnuCheckUnassigned").Checked);

		public RunTests()
		{
			// Auto Save would ask for a file name first.
			Ide.Do(() => { Steps.Menu("mnuAutoSave").Checked = false; Steps.Menu("mnuCheckUnassigned").Checked = true; });
		}

		public void Dispose()
		{
			Ide.Do(() => { Steps.Menu("mnuAutoSave").Checked = autoSave; Steps.Menu("mnuCheckUnassigned").Checked = checkUnassigned; });
			Ide.Call("NewFile");
		}

		/// <summary>Types the code into the editor as a user does: each line's text, then the Enter key.</summary>
		static void Type(string code)
		{
			Ide.Call("NewFile");
			Ide.Do(() => {
				TextBox editor = Ide.Editor;
				editor.Text = "";
				foreach (string line in code.Split('\n')) {
					editor.SelectedText = line;
					// Character 13 is the carriage return that Enter types; passing WM_CHAR
					// through TextBox's protected WndProc by reflection makes the editor handle
					// Enter as if typed, after each line including the last.
					Message enter = Message.Create(editor.Handle, 0x102 /* WM_CHAR */, (IntPtr)13, IntPtr.Zero);
					typeof(TextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { enter });
				}
			});
		}

		/// <summary>File > Run; gives the message of the dialog it shows, or null.</summary>
		static string Run()
		{
			// The program folder is set to the temp path, the folder from which the file test
			// deletes runtests.txt before its run.
			CRunner.b4pDir = Path.GetTempPath();
			return Ide.Dialog(() => Ide.Call("button1_Click", null, null));
		}

		static string Global(string name)
		{
			// Globals of the main module are keyed "_main_" plus the name, so Global("total")
			// reads "_main_total".
			return ((CRunner)Ide.Get(Ide.Form, "CRunner")).globals.Reg["_main_" + name].ToStringValue();
		}

		[Fact]
		public void RunRunsTheProgramTypedIntoTheEditor()
		{
			Type("Sub Globals\nDim total\nReset\nEnd Sub\nSub Reset\ntotal = 0\nEnd Sub\nSub App_Start\nFor i = 1 To 4\nAdd(i)\nNext\nEnd Sub\nSub Add(n)\ntotal = total + n * n\nEnd Sub");
			Assert.Null(Run());
			Assert.Equal("30", Global("total"));
		}

		[Fact]
		public void ExpressionsKeepPrioritiesUnaryMinusModAndPower()
		{
			// Worked: a = 2 + 12 - 2 = 12; b = 5 * -4 = -20; c = -(2 ^ 2) + 8 = 4, so power binds
			// tighter than unary minus; d = 2 + 1 * 2 = 4; e joins "x", -4 and 3 - 1 = 2 into
			// "x-42", with & binding loosest.
			Type("Sub Globals\nDim a, b, c, d, e\nEnd Sub\nSub App_Start\nx = 4\na = 2 + 3 * 4 - 10 / 5\nb = (2 + 3) * -x\n" +
				"c = -2 ^ 2 + 2 ^ 3\nd = 17 mod 5 + 7 mod 3 * 2\ne = \"x\" & -x & 3 - 1\nEnd Sub");
			Assert.Null(Run());
			Assert.Equal(new[] { "12", "-20", "4", "4", "x-42" }, new[] { Global("a"), Global("b"), Global("c"), Global("d"), Global("e") });
		}

		[Fact]
		public void ConditionsTakeTheirBranches()
		{
			Type("Sub Globals\nDim a, b, c\nEnd Sub\nSub App_Start\nx = 5\nIf x > 3 And x < 10 Then a = \"in\" Else a = \"out\"\n" +
				"If x < 3 Or x = 6 Then\nb = \"first\"\nElse If x = 5 And x > 1 Then\nb = \"second\"\nElse\nb = \"third\"\nEnd If\n" +
				"Select x\nCase 1, 2\nc = \"small\"\nCase 4, 5\nc = \"mid\"\nCase Else\nc = \"big\"\nEnd Select\nEnd Sub");
			Assert.Null(Run());
			Assert.Equal(new[] { "in", "second", "mid" }, new[] { Global("a"), Global("b"), Global("c") });
		}

		[Fact]
		public void LoopsStepTestAndExit()
		{
			// Worked: the For gives 10, 7, 4, 1; Exit at i = 3 leaves b as "12"; Do While adds 4
			// and 5; each outer pass exits the inner For at j = 2 after adding 1, five passes from
			// i = 5; the Goto loop leaves e = 3.
			Type("Sub Globals\nDim a, b, c, d, e\nEnd Sub\nSub App_Start\nFor i = 10 To 1 Step -3\na = a & i\nNext\n" +
				"i = 0\nDo\ni = i + 1\nIf i = 3 Then Exit\nb = b & i\nLoop Until i = 9\n" +
				"Do While i < 5\ni = i + 1\nc = c & i\nLoop\n" +
				"Do Until i = 0\nFor j = 1 To 9\nIf j = 2 Then Exit\nd = d & j\nNext\ni = i - 1\nLoop\n" +
				"again:\ni = i + 1\nIf i < 3 Then Goto again\ne = i\nEnd Sub");
			Assert.Null(Run());
			Assert.Equal(new[] { "10741", "12", "45", "11111", "3" }, new[] { Global("a"), Global("b"), Global("c"), Global("d"), Global("e") });
		}

		[Fact]
		public void SubsPassByRefTypedAndReturnAcrossModules()
		{
			// Worked: ByRef doubles n to 10, Fact(5) is 120, and Half gets 7.6 as the Int32 8,
			// giving 4; Module2 gives "v" & "x", 9, and CallSub's Fact(3) = 6; StrAt past the end
			// jumps to failed; the Boolean f reads "false".
			Type("Sub Globals\nDim a, b, c\nDim f As Boolean\nEnd Sub\nSub App_Start\nf = \"False\"\nn = 5\nTwice(n)\na = n & \",\" & Fact(5) & \",\" & Half(7.6)\n" +
				"Module2.Store(\"x\")\nb = Module2.val & Module2.Square(3) & CallSub(\"Fa\" & \"ct\", 3)\nRisky\nEnd Sub\n" +
				"Sub Twice(ByRef k)\nk = k * 2\nEnd Sub\nSub Fact(n)\nIf n <= 1 Then Return 1\nReturn n * Fact(n - 1)\nEnd Sub\n" +
				"Sub Half(i As Int32) As Double\nReturn i / 2\nEnd Sub\nSub Risky\nErrorLabel(failed)\nc = StrAt(\"ab\", 9)\nReturn\nfailed:\nc = \"caught\"\nEnd Sub");
			Ide.Do(() => ((CCodePage)Ide.Call("CreateNewModule", "Module2", true, false)).Text =
				"Sub Globals\r\nPublic val\r\nval = \"v\"\r\nEnd Sub\r\nPublic Sub Store(s)\r\nval = val & s\r\nEnd Sub\r\nPublic Sub Square(k)\r\nReturn k * k\r\nEnd Sub");
			Assert.Null(Run());
			Assert.Equal(new[] { "10,120,4", "vx96", "caught", "false" }, new[] { Global("a"), Global("b"), Global("c"), Global("f") });
		}

		[Fact]
		public void ArraysAndTypeRecordsHoldTheirItems()
		{
			// m(2, 3) is 9, p gives bob and 40, pts(1).y gives 7, the unset pts(0).y reads empty,
			// and list has 3 items ending in 7: "9bob40737".
			Type("Sub Globals\nDim a\nDim m(3, 4)\nDim Type(name, age) p\nDim Type(x, y) pts(3)\nDim list(0)\nEnd Sub\n" +
				"Sub App_Start\nm(2, 3) = 9\np.name = \"bob\"\np.age = 40\npts(1).y = 7\nlist() = Array(5, 6, 7)\n" +
				"a = m(2, 3) & p.name & p.age & pts(1).y & pts(0).y & ArrayLen(list()) & list(2)\nEnd Sub");
			Assert.Null(Run());
			Assert.Equal("9bob40737", Global("a"));
		}

		[Fact]
		public void StringTimeAndFileKeywordsGiveTheirResults()
		{
			File.Delete(Path.Combine(Path.GetTempPath(), "runtests.txt"));
			// Worked: 5, 3, ell, B, a-a, abc, ad and z join into a; 13:45 plus 1 h 2 min 3 s gives
			// 14:47:03; the file gets one and two, read back followed by FileExist's true.
			Type("Sub Globals\nDim a, b, c\nDim parts(0)\nEnd Sub\nSub App_Start\nparts() = StrSplit(\"x,y,z\", \",\")\n" +
				"a = StrLength(\"Hello\") & StrIndexOf(\"Hello\", \"l\", 3) & SubString(\"Hello\", 1, 3) & StrToUpper(\"b\") & StrReplace(\"aXa\", \"X\", \"-\") & StrInsert(\"ac\", 1, \"b\") & StrRemove(\"abcd\", 1, 2) & parts(2)\n" +
				"t = TimeParse(\"13:45\")\nTimeFormat(\"HH:mm:ss\")\nDateFormat(\"dd/MM/yyyy\")\n" +
				"b = TimeHour(t) & TimeMinute(t) & \" \" & Time(TimeAdd(t, 1, 2, 3)) & \" \" & Date(DateAdd(DateParse(\"28/02/2006\"), 0, 0, 1))\n" +
				"FileOpen(c1, \"runtests.txt\", cWrite)\nFileWrite(c1, \"one\")\nFileFlush(c1)\nFileWrite(c1, \"two\")\nFileClose(c1)\n" +
				"FileOpen(c1, \"runtests.txt\", cRead)\nc = FileRead(c1) & FileRead(c1) & FileExist(\"runtests.txt\")\nFileClose(c1)\nEnd Sub");
			Assert.Null(Run());
			Assert.Equal(new[] { "53ellBa-aabcadz", "1345 14:47:03 01/03/2006", "onetwotrue" }, new[] { Global("a"), Global("b"), Global("c") });
		}

		[Fact]
		public void ACompileErrorShowsItsMessageAndPutsTheCaretAtItsLine()
		{
			Type("Sub Globals\nEnd Sub\nSub App_Start\nx = (2 + 3\nEnd Sub");
			// The caret shows only in the focused editor; the user's focus may be elsewhere.
			Ide.Do(() => Ide.Form.txtDesc.Focus());
			string message = Run();
			Assert.Contains("Invalid number of parentheses.", message);
			Assert.Contains("line: 4", message);
			Assert.True(Ide.Do(() => Ide.Editor.Focused && Ide.Editor.Text.Substring(0, Ide.Editor.SelectionStart).EndsWith("\nx = (2 + 3")));
		}
	}
}
