/*
 * Tests the form designer against the current code page. Each test puts designer records (a "Sub
 * designer" block of add... lines ending in @) into the page, opens a form with
 * menuLoadForm_Click, works the designer through its own menu or its methods, and reads back the
 * page text or the designer's lists. Designer and Page fetch the field again on every use, so they
 * follow whatever the IDE holds after NewFile. Each test starts and ends with NewFile, and Click
 * walks the designer's menu by item text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	public class DesignerTests
	{
		/// <summary>
		/// Read afresh on each access, never cached, because NewFile and loading can replace these
		/// objects.
		/// </summary>
		static frmDesign Designer { get { return (frmDesign)Ide.Get(Ide.Form, "frmDesign"); } }
		static CCodePage Page { get { return (CCodePage)Ide.Get(Ide.Form, "currentPage"); } }

		// Clicks a command of the designer's own menu, e.g. Click("Add", "Button").
		static void Click(params string[] path)
		{
			// The whole walk runs in one call on the IDE thread; First throws on an unknown text,
			// and the cast needs a path of at least one item.
			Ide.Do(() => {
				Menu m = Designer.Menu;
				foreach (string s in path)
					m = m.MenuItems.Cast<MenuItem>().First(i => i.Text == s);
				((MenuItem)m).PerformClick();
			});
		}

		[Fact]
		public void ANewFormWithAButtonIsWrittenToThePageAndListedInTheDesignMenu()
		{
			Ide.Call("NewFile");
			Ide.Call("mnuAddFormToThisModule", null, null);
			Click("Add", "Button");
			Click("Close");
			// Only the start is checked: the new form's record with its default colours, then the
			// start of the button's record, whose remaining values are left unchecked.
			Assert.Contains("Sub designer\r\naddform(Form1,\"Form1\",\"\",255,255,255)@\r\naddbutton(form1,Button1,", Page.pageDesignText);
			Assert.Contains("Form1", ((MenuItem)Ide.Get(Ide.Form, "mnuDesign")).MenuItems.Cast<MenuItem>().Select(m => m.Text));
			// The key is the lower-case name, so Button1 is found as "button1".
			Assert.True(Page.htIControls.ContainsKey("button1"));
			Ide.Call("NewFile");
		}

		// Form2 comes first and keeps its records; Form1 holds one record of each kind (a radio
		// button in the panel) with values other than the defaults, then a menu and a sub menu.
		// A calendar takes its height from its font: 19 for size 8.
		const string Records = "Sub designer" +
			"\r\naddform(Form2,\"Other\",\"\",1,2,3)@" +
			"\r\naddbutton(form2,Button9,1,2,30,20,\"B9\",1,2,3,4,5,6,True,True,9)@" +
			"\r\naddform(Form1,\"Title\",\"pic.bmp\",10,20,30)@" +
			"\r\naddarraylist(form1,ArrayList1,11,12,80,25)@" +
			"\r\naddbutton(form1,Button1,13,14,70,30,\"Go\",1,2,3,4,5,6,False,True,10)@" +
			"\r\nadddatetime(form1,Calendar1,15,16,110,19,\"dd/MM/yyyy\",7,8,9,10,11,12,True,False,8)@" +
			"\r\naddcheckbox(form1,CheckBox1,17,18,90,25,\"Check\",13,14,15,16,17,18,False,True,True,11)@" +
			"\r\naddcombo(form1,ComboBox1,19,20,60,22,\"\",19,20,21,22,23,24,True,False,2,\"a\",\"b\",9)@" +
			"\r\naddhashtable(form1,Hashtable1,21,22,80,25)@" +
			"\r\naddimage(form1,Image1,23,24,50,60,\"cStretchImage\",\"pic.bmp\",25,26,27,False,True)@" +
			"\r\naddimagebutton(form1,ImageButton1,25,26,85,30,\"IB\",28,29,30,31,32,33,\"cNormalImage\",\"pic.bmp\",False,True,False,12)@" +
			"\r\naddimagelist(form1,ImageList1,27,28,80,25,2,\"pic.bmp\",\"pic2.bmp\",0)@" +
			"\r\naddlabel(form1,Label1,29,30,75,25,\"L\",34,35,36,37,38,39,True,False,10,True)@" +
			"\r\naddlistbox(form1,ListBox1,31,32,80,50,\"\",40,41,42,43,44,45,False,True,2,\"x\",\"y\",9)@" +
			"\r\naddnum(form1,Num1,33,34,60,5,50,46,47,48,True,False)@" +
			"\r\naddopendialog(form1,OpenDialog1,10,10,Text Files|*.txt)@" +
			"\r\naddpanel(form1,Panel1,35,36,100,90,49,50,51,False,True)@" +
			"\r\naddradiobtn(panel1,RadioBtn1,1,2,75,25,\"R\",52,53,54,55,56,57,True,True,True,9)@" +
			"\r\naddsavedialog(form1,SaveDialog1,10,10,Text Files|*.txt)@" +
			"\r\naddstack(form1,Stack1,37,38,80,25)@" +
			"\r\naddtable(form1,Table1,39,40,100,80,\"\",58,59,60,61,62,63,True,False,9)@" +
			"\r\naddtextbox(form1,TextBox1,41,42,75,22,\"T\",64,65,66,67,68,69,False,True,True,8)@" +
			"\r\naddtimer(form1,Timer1,10,10,250)@" +
			"\r\naddmenuitem(form1,mnuFile,\"File\",False,True)@" +
			"\r\naddmenuitem(mnufile,mnuOpen,\"Open\",True,False)@" +
			"\r\nend sub\r\n";

		[Fact]
		public void EachControlKindIsSavedAsItWasLoaded()
		{
			// Shared with the image-button test; the pictures named in Records are written here so
			// image, image button and image list records can load.
			string dir = Path.Combine(Path.GetTempPath(), "DesignerTests");
			Directory.CreateDirectory(dir);
			using (Bitmap b = new Bitmap(8, 8)) {
				b.Save(Path.Combine(dir, "pic.bmp"));
				b.Save(Path.Combine(dir, "pic2.bmp"));
			}
			Ide.Call("NewFile");
			Ide.Do(() => {
				CRunner.b4pDir = dir;
				CRunner.currentModule = "_main_"; // as a run leaves it
				Page.pageDesignText = Records;
				// Listed in the order of the records, Form2 before Form1.
				Page.alForms.Add("Form2");
				Page.alForms.Add("Form1");
			});
			// Null means loading showed no error dialog.
			Assert.Null(Ide.Dialog(() => Ide.Call("menuLoadForm_Click", new MenuItem("Form1"), EventArgs.Empty)));
			// Form1 itself plus its twenty control records from ArrayList1 to Timer1 makes 21; the
			// two menu items are not counted.
			Assert.Equal(21, Designer.alControls.Count);
			Click("Close");
			// Closing writes Form1 back, and the text must match character for character, with
			// Form2's records still ahead of it.
			Assert.Equal(Records, Page.pageDesignText);
			Ide.Call("NewFile");
		}

		[Fact]
		public void NamesAreFreeLettersAndDigitsInTheWholeModule()
		{
			Ide.Call("NewFile");
			// Button2 sits on Form2 and BUTTON3 is upper case, so the names below show that both
			// other forms and letter case are taken into account.
			Ide.Do(() => Page.pageDesignText = "Sub designer" +
				"\r\naddform(Form2,\"\",\"\",1,2,3)@" +
				"\r\naddbutton(form2,Button2,1,2,30,20,\"\",1,2,3,4,5,6,True,True,9)@" +
				"\r\naddform(Form1,\"\",\"\",1,2,3)@" +
				"\r\naddbutton(form1,Button1,1,2,30,20,\"\",1,2,3,4,5,6,True,True,9)@" +
				"\r\naddbutton(form1,BUTTON3,1,2,30,20,\"\",1,2,3,4,5,6,True,True,9)@" +
				"\r\naddmenuitem(form1,Menu1,\"\",True,False)@" +
				"\r\nend sub\r\n");
			Ide.Call("menuLoadForm_Click", new MenuItem("Form1"), EventArgs.Empty);
			frmDesign d = Designer;
			// Button1 to 3 are taken, so Button4; Menu1 gives Menu2, Form1 and Form2 give Form3,
			// and no label exists yet, so Label1.
			Assert.Equal(new[] { "Button4", "Menu2", "Form3", "Label1" },
				Ide.Do(() => new[] { d.NextAvailableName("Button"), d.NextAvailableName("Menu"), d.NextAvailableName("Form"), d.NextAvailableName("Label") }));
			// Of these, only "ok2" is expected to pass: empty, a leading digit, an underscore,
			// names already used in either form and "main" are all rejected.
			string[] names = { "ok2", "", "2ok", "o_k", "button2", "form2", "main" };
			Assert.Equal(new[] { "ok2" }, Ide.Do(() => names.Where(n => {
				try { d.CheckName(n); return true; }
				catch (ApplicationException) { return false; }
			}).ToArray()));
			Ide.Do(() => d.Hide());
			Ide.Call("NewFile");
		}

		[Fact]
		public void ATransparentImageButtonWhosePictureIsGoneIsCopiedWithoutIt()
		{
			string dir = Path.Combine(Path.GetTempPath(), "DesignerTests");
			Directory.CreateDirectory(dir);
			// The picture exists while the form loads and is deleted afterwards, so copying has to
			// find it gone.
			using (Bitmap b = new Bitmap(8, 8))
				b.Save(Path.Combine(dir, "gone.bmp"));
			Ide.Call("NewFile");
			Ide.Do(() => {
				CRunner.b4pDir = dir;
				Page.pageDesignText = "Sub designer\r\naddform(Form1,\"\",\"\",1,2,3)@" +
					"\r\naddimagebutton(form1,ImageButton1,1,2,85,30,\"\",1,2,3,4,5,6,\"cNormalImage\",\"gone.bmp\",True,True,True,9)@\r\nend sub\r\n";
			});
			Ide.Call("menuLoadForm_Click", new MenuItem("Form1"), EventArgs.Empty);
			File.Delete(Path.Combine(dir, "gone.bmp"));
			// SelectControl is private; index 1 is the image button, since index 0 holds the form.
			Ide.Do(() => typeof(frmDesign).GetMethod("SelectControl", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Designer, new[] { Designer.alControls[1] }));
			Assert.Contains("Can't load image: gone.bmp", Ide.Dialog(() => Click("Edit", "Copy")));
			// The copy is made anyway: the form, the original and the copy make 3.
			Assert.Equal(3, Designer.alControls.Count);
			Ide.Do(() => Designer.Hide());
			Ide.Call("NewFile");
		}

		[Fact]
		public void AnItemLeftCutByChangeParentStaysInTheMenu()
		{
			Ide.Call("NewFile");
			Ide.Do(() => Page.pageDesignText = "Sub designer\r\naddform(Form1,\"\",\"\",1,2,3)@" +
				"\r\naddmenuitem(form1,mnuFile,\"File\",True,False)@\r\naddmenuitem(form1,mnuEdit,\"Edit\",True,False)@\r\nend sub\r\n");
			Ide.Call("menuLoadForm_Click", new MenuItem("Form1"), EventArgs.Empty);
			// frmMenu is built directly on the loaded designer, with the IDE window as its second
			// argument.
			frmMenu m = Ide.Do(() => new frmMenu(Designer, Ide.Form));
			// The first child of the root node, which is mnuFile.
			Ide.Do(() => { m.Show(); m.tree.SelectedNode = m.tree.Nodes[0].Nodes[0]; });
			// Change Parent is pressed and the dialog it opens is answered OK, with no new parent
			// chosen.
			Steps.Answer(() => ((Button)Ide.Get(m, "btnChangeParent")).PerformClick(), DialogResult.OK);
			Assert.Null(Ide.Dialog(() => m.Close()));
			// Both items stay under form1, in their original order.
			Assert.Equal("\r\naddmenuitem(form1,mnuFile,\"File\",True,False)@\r\naddmenuitem(form1,mnuEdit,\"Edit\",True,False)@", Designer.menuText.ToString());
			Ide.Do(() => Designer.Hide());
			Ide.Call("NewFile");
		}
	}
}
