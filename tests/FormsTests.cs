/*
 * Checks a running program's forms and controls. Run writes a minimal .sbp of header lines,
 * designer records and code into a temp folder, opens it and starts it with File > Run; C then
 * reaches a live control through the runner's htControls table. xUnit calls Dispose after each
 * test, which closes the program's main form if one is still open and resets the IDE with NewFile.
 * Everything that touches controls runs on the IDE thread through Ide.Do or Use.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
using Xunit;

namespace Dbasic.Tests
{
	/// <summary>
	/// A running program's forms and controls: each test saves a program, opens it, runs it with
	/// File > Run, works its controls, reads the results back and closes its main form.
	/// </summary>
	public class FormsTests : IDisposable
	{
		static CRunner Runner { get { return (CRunner)Ide.Get(Ide.Form, "CRunner"); } }

		/// <summary>Opens a program of designer records and code and runs it; gives the error shown, or null.</summary>
		static string Run(string code, params string[] design)
		{
			string dir = Path.Combine(Path.GetTempPath(), "formstests");
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "p.sbp");
			// Every header count is zero; each record gets a CRLF, the block is closed with "end
			// sub" and @EndOfDesignText@, and the code's LF line ends become CRLF.
			File.WriteAllText(file, "Version=6.90\nNumberOfForms=0\nFormWidth=240\nFormHeight=268\nIconFile=\nNumberOfDesktopIncludes=0\nNumberOfDeviceIncludes=0\nNumberOfObjects=0\nNumberOfModules=0\n" +
				"Sub designer\r\n" + string.Concat(design.Select(r => r + "\r\n")) + "end sub\r\n@EndOfDesignText@\r\n" + code.Replace("\n", "\r\n"), Encoding.UTF8);
			Ide.Call("OpenFile", file);
			// Gives the text of the first dialog the run shows, or null when the run ends without
			// one.
			return Ide.Dialog(() => Ide.Call("button1_Click", null, null));
		}

		/// <summary>A control of the running program by its name.</summary>
		static T C<T>(string name)
		{
			// Keys are "_main_" plus the lower-case name, so "B1" and "b1" find the same control;
			// a wrong T makes the cast throw.
			return Ide.Do(() => (T)((WrapControl)Runner.htControls["_main_" + name.ToLower()]).control);
		}

		/// <summary>Works the program's controls on the IDE thread; an error dialog fails the test.</summary>
		static void Use(Action a)
		{
			Assert.Null(Ide.Dialog(a));
		}

		public void Dispose()
		{
			// mainForm can already be null, e.g. after the program's form was closed by the test.
			Ide.Do(() => { if (Runner.mainForm != null) Runner.mainForm.Close(); });
			Ide.Call("NewFile");
		}

		[Fact]
		public void TableSavesXmlAfterAFailedSaveLoadsLineFeedCsvAndTheCalendarReadsBackItsText()
		{
			// Lines end in LF only; the expected "2b" is RowCount 2 and the Name of row 1.
			File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "formstests")).FullName, "lf.csv"), "Name,N\na,1\nb,2\n");
			// BadSave saves into a missing folder, and ErrorLabel jumps to failed:, so the program
			// goes on and the later SaveXML and label still run.
			Assert.Null(Run(@"Sub Globals
End Sub

Sub App_Start
 AddForm(""frm"",""X"")
 frm.Show
 AddTable(""frm"",""t"",0,0,200,100)
 t.LoadCSV(""lf.csv"","","",True,True)
 BadSave
 t.SaveXML(""t.xml"")
 AddLabel(""frm"",""out"",0,120,200,30,t.RowCount & t.Cell(""Name"",1))
End Sub

Sub BadSave
 ErrorLabel(failed)
 t.SaveXML(""none/t.xml"")
failed:
End Sub
"));
			Assert.Equal("2b", Ide.Do(() => C<Label>("out").Text));
			Assert.Equal(new DateTime(2024, 3, 4), Ide.Do(() => {
				// The culture is switched only for this block and restored in finally, so later
				// tests keep their own.
				CultureInfo culture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
				try {
					CEnhancedDateTime d = new CEnhancedDateTime { dateFormat = "mm/dd/yyyy", Value = new DateTime(2024, 3, 4) };
					// Setting Text to its own text must give back 4 March 2024 under en-GB, whose
					// day-first order differs from the control's format.
					d.Text = d.Text;
					return d.Value;
				} finally { Thread.CurrentThread.CurrentCulture = culture; }
			}));
		}

		[Fact]
		public void AButtonsClickRunsItsSubAndClosingTheFormEndsTheProgram()
		{
			Assert.Null(Run(@"Sub Globals
End Sub

Sub App_Start
 AddForm(""frm"",""Shown"")
 AddButton(""frm"",""b1"",10,10,80,30,""Go"")
 AddLabel(""frm"",""l1"",10,50,100,30,"""")
 frm.Show
End Sub

Sub b1_Click
 l1.Text = b1.Text & "" clicked""
End Sub
"));
			CEnhancedForm frm = C<CEnhancedForm>("frm");
			Assert.True(Ide.Do(() => frm.Visible));
			// Expected full screen width, and screen height less 52 scaled by scaleY.
			Assert.Equal(new Size(Screen.PrimaryScreen.Bounds.Width, (int)(Screen.PrimaryScreen.Bounds.Height - 52 * CRunner.scaleY)), Ide.Do(() => frm.ClientSize));
			Use(() => C<Button>("b1").PerformClick());
			Assert.Equal("Go clicked", Ide.Do(() => C<Label>("l1").Text));

			Ide.Do(() => frm.Close());
			Assert.False(Ide.Do(() => frm.Visible));
			// Closing the main form ends the program: mainForm is cleared and no controls are
			// left.
			Assert.Null(Runner.mainForm);
			Assert.Equal(0, Ide.Do(() => Runner.htControls.Count));
		}

		[Fact]
		public void ControlsScaleWhenOnlyOneAxisDiffers()
		{
			// Doubles the x axis only: left 10 becomes 20 and width 80 becomes 160, while top 10
			// and height 30 stay. Reset in finally so other tests aren't scaled.
			CRunner.fixX = 2;
			try {
				Assert.Null(Run(@"Sub Globals
End Sub

Sub App_Start
 AddForm(""frm"",""S"")
 AddButton(""frm"",""b1"",10,10,80,30,""Go"")
 frm.Show
End Sub
"));
				Assert.Equal(new Rectangle(20, 10, 160, 30), Ide.Do(() => C<Button>("b1").Bounds));
			}
			finally { CRunner.fixX = 1; }
		}

		[Fact]
		public void EventsAreWiredBySubNameAndByAddEvent()
		{
			// Button1_Click is wired by its name; b2 and lb get their handlers through AddEvent,
			// and picked takes the index and value of the selection.
			Assert.Null(Run(@"Sub Globals
End Sub

Sub App_Start
 Form1.Show
 AddButton(""Form1"",""b2"",10,50,80,30,""Two"")
 AddEvent(""b2"",Click,""clicked"")
 AddListBox(""Form1"",""lb"",10,90,80,60)
 lb.Add(""x"")
 lb.Add(""y"")
 AddEvent(""lb"",SelectionChanged,""picked"")
End Sub

Sub Button1_Click
 Label1.Text = Label1.Text & "" "" & Sender.Text
End Sub

Sub clicked
 Label1.Text = Label1.Text & "" "" & Sender.Text
End Sub

Sub picked (index, value)
 Label1.Text = Label1.Text & "" "" & index & value & Sender.Count
End Sub
", "addform(Form1,\"Form1\",\"\",255,255,255)@",
				"addbutton(form1,Button1,10,10,80,30,\"One\",212,208,200,0,0,0,True,True,9)@",
				"addlabel(form1,Label1,100,10,120,30,\"\",212,208,200,0,0,0,True,True,9,False)@"));
			Use(() => C<Button>("button1").PerformClick());
			Use(() => C<Button>("b2").PerformClick());
			// Setting the index raises SelectionChanged: index 1, value "y", and Sender.Count 2
			// make "1y2".
			Use(() => C<ListBox>("lb").SelectedIndex = 1);
			Assert.Equal(" One Two 1y2", Ide.Do(() => C<Label>("label1").Text));
		}

		[Fact]
		public void TableCellsSortFilterAndACsvRoundTrip()
		{
			// Trace: rows b 2, "a, x" 10, c 1, then c becomes 3. Sorting N descending gives "a,
			// x", c, b, so rows 0 and 2 are "a, x" and b; the filter N < 5 leaves 2 rows. The
			// reloaded table expects column N, 3 rows, "a, x" in row 1 and 3 in row 2, i.e. the
			// rows in the order they were added.
			Assert.Null(Run(@"Sub Globals
End Sub

Sub App_Start
 AddForm(""frm"",""T"")
 frm.Show
 AddTable(""frm"",""t"",0,0,200,100)
 t.AddCol(cString,""Name"",60)
 t.AddCol(cNumber,""N"",40)
 t.AddRow(""b"",2)
 t.AddRow(""a, x"",10)
 t.AddRow(""c"",1)
 t.Cell(""N"",2) = 3
 t.TableSort(""N DESC"")
 r = t.Cell(""Name"",0) & ""|"" & t.Cell(""Name"",2)
 t.Filter(""N < 5"")
 r = r & ""|"" & t.RowCount
 t.Filter("""")
 t.SaveCSV(""t.csv"","","",True)
 t.Clear
 t.LoadCSV(""t.csv"","","",True,True)
 r = r & ""|"" & t.ColName(1) & t.RowCount & t.Cell(""Name"",1) & t.Cell(""N"",2)
 AddLabel(""frm"",""out"",0,120,200,30,r)
End Sub
"));
			Assert.Equal("a, x|b|2|N3a, x3", Ide.Do(() => C<Label>("out").Text));
		}

		[Fact]
		public void DrawingGoesIntoTheFormsBitmapAndTheForeLayer()
		{
			Assert.Null(Run(@"Sub Globals
 Dim px(3) As Number, py(3) As Number
End Sub

Sub App_Start
 AddForm(""frm"",""D"")
 frm.Show
 frm.Line(10,10,50,10,cRed)
 frm.Line(60,60,80,80,cBlue,BF)
 frm.Circle(120,120,10,cGreen,F)
 px(0) = 150
 px(1) = 190
 px(2) = 150
 py(2) = 40
 frm.Polygon(px(),0,py(),0,3,cYellow,F)
 frm.ForeLayer = True
 frm.FLine(0,30,100,30,cBlack)
 frm.FErase(40,25,60,35)
 AddLabel(""frm"",""out"",200,0,200,30,frm.GetPixel(30,10) & "" "" & frm.FGetPixel(20,30))
End Sub
"));
			CEnhancedForm frm = C<CEnhancedForm>("frm");
			// The red line covers (30,10) on the back bitmap; (20,30) lies on the black fore line,
			// outside the erased box.
			Assert.Equal(Color.Red.ToArgb() + " " + Color.Black.ToArgb(), Ide.Do(() => C<Label>("out").Text));
			// Copied on the IDE thread so the pixels can be read here without touching the form's
			// own bitmaps.
			Bitmap back = Ide.Do(() => new Bitmap(frm.bitmap)), fore = Ide.Do(() => new Bitmap(frm.foreBitmap));
			Assert.Equal(Color.Blue.ToArgb(), back.GetPixel(70, 70).ToArgb());
			Assert.Equal(Color.Green.ToArgb(), back.GetPixel(120, 120).ToArgb());
			Assert.Equal(Color.Yellow.ToArgb(), back.GetPixel(155, 5).ToArgb());
			// The fore line was not drawn into the back bitmap, so (30,30) there stays white.
			Assert.Equal(Color.White.ToArgb(), back.GetPixel(30, 30).ToArgb());
			// (50,30) lies inside the box FErase cleared on the fore layer.
			Assert.Equal(Color.Violet.ToArgb(), fore.GetPixel(50, 30).ToArgb());
		}

		[Fact]
		public void ArrayListHashtableAndStackMembers()
		{
			// Trace: a, b, 10, 9 after Insert; RemoveAt(1) gives a, 10, 9, so "13"; dropping "a"
			// and sorting as numbers gives "910". The hashtable keeps k2 alone: "1k2v2", an empty
			// item for k1, then "false". The stack gives Pop y, Peek x, Count 1.
			Assert.Null(Run(@"Sub Globals
End Sub

Sub App_Start
 AddForm(""frm"",""L"")
 frm.Show
 AddArrayList(""al"")
 al.Add(""b"")
 al.Add(""10"")
 al.Add(""9"")
 al.Insert(0,""a"")
 al.RemoveAt(1)
 r = al.IndexOf(""10"") & al.Count
 al.RemoveAt(0)
 al.Sort(cNumbers)
 r = r & al.Item(0) & al.Item(1) & ""|""
 AddHashtable(""ht"")
 ht.Add(""k1"",""v1"")
 ht.Add(""k2"",""v2"")
 ht.AddOrUpdate(""k1"",""w"")
 ht.Remove(""k1"")
 r = r & ht.Count & ht.GetKey(0) & ht.Item(""k2"") & ht.Item(""k1"") & ht.Contains(""k1"") & ""|""
 AddStack(""st"")
 st.Push(""x"")
 st.Push(""y"")
 r = r & st.Pop & st.Peek & st.Count
 AddLabel(""frm"",""out"",0,0,200,30,r)
End Sub
"));
			Assert.Equal("13910|1k2v2false|yx1", Ide.Do(() => C<Label>("out").Text));
		}
	}
}
