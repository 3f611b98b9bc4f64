/*
 * Drives the IDE's component and object menus with the SampleLib library, runs small programs and
 * checks the messages they show. Handlers that open modal dialogs are started with BeginInvoke, so
 * this worker thread can find the dialog with Modal, fill it with Pick or Press, and then wait in
 * EndInvoke for the handler to return. SaveNewProject gives each test its own folder and saved
 * project, so a copied library or code file sits beside the .sbp. Run gathers the text of each
 * dialog the running program shows. Each test ends with NewFile so the next one starts from an
 * empty project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	/// <summary>
	/// Tools > Components and the objects of a component library (tests/SampleLib: Calculator).
	/// </summary>
	public class ComponentTests
	{
		/// <summary>
		/// Instance members only, public or private, so the private handlers of frmInclude and a
		/// dialog's msgbox_text field can be reached.
		/// </summary>
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		/// <summary>
		/// The folder the test assembly runs from; the add-DLL file dialog starts here and
		/// SampleLib.dll is copied from here.
		/// </summary>
		static readonly string LibDir = AppDomain.CurrentDomain.BaseDirectory;

		[Fact]
		public void ALibraryAddedAsAComponentGivesTheSavedProgramAnObject()
		{
			string sbp = SaveNewProject();
			// Components > Device > Add DLL picks the library from the test's folder; Yes keeps it.
			IAsyncResult components = Ide.Form.BeginInvoke((Action)(() => Ide.Call("mnuComponents_Click", null, null)));
			Form include = Modal("frmInclude");
			Ide.Do(() => ((OpenFileDialog)Ide.Get(include, "open1")).InitialDirectory = LibDir);
			// The add handler is private, so it is invoked by reflection on the open frmInclude;
			// it opens a file dialog of its own, hence BeginInvoke again.
			IAsyncResult add = Ide.Form.BeginInvoke((Action)(() => typeof(frmInclude).GetMethod("btnAddDLLDevice_Click", All).Invoke(include, new object[] { null, null })));
			Pick(Modal("DialogForm"), "SampleLib.dll", "Open");
			// Returns once the file dialog has been accepted; only then can frmInclude be closed.
			Ide.Form.EndInvoke(add);
			IAsyncResult close = Ide.Form.BeginInvoke((Action)(() => include.Close()));
			// Closing frmInclude asks a question, and Yes keeps the change.
			Press(Modal("MessageBoxForm"), "Yes");
			Ide.Form.EndInvoke(close);
			// Waited for last, since the menu handler returns only after frmInclude has closed.
			Ide.Form.EndInvoke(components);
			Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(sbp), "SampleLib.dll")));
			AddObject("Calculator", "calc");
			Ide.Do(() => Ide.Editor.Text = "Sub Globals\r\nEnd Sub\r\n\r\nSub App_Start\r\n calc.New1\r\n Msgbox(calc.Add(2,3))\r\nEnd Sub\r\n");
			Assert.Equal(new[] { "5" }, Run());
			// File > Save, and opened again, the component and the object come back.
			Ide.Call("mnuSave_Click", null, null);
			// NewFile empties the IDE before OpenFile reloads from disk, so the second "5" can
			// only come from what the saved project holds.
			Ide.Call("NewFile");
			Ide.Call("OpenFile", sbp);
			Assert.Equal(new[] { "5" }, Run());
			Ide.Call("NewFile");
		}

		[Fact]
		public void TheObjectsMembersAndEventsReachTheProgramUntilItIsRemoved()
		{
			string dir = Path.GetDirectoryName(SaveNewProject());
			// Adds the library without the dialog: copy the DLL, list its name, then load its
			// descriptions. AddObject needs this order, since the Calculator entry is looked up in
			// the Add Object menu.
			File.Copy(Path.Combine(LibDir, "SampleLib.dll"), Path.Combine(dir, "SampleLib.dll"));
			Ide.Do(() => frmInclude.alDevice.Add("SampleLib.dll"));
			Ide.Call("LoadAssembliesDescription");
			AddObject("Calculator", "calc");
			// c2 is made at run time with AddObject and New2(9); Finish should call c2_Done, whose
			// message names the sender. The last line reads calc, which New1 never created in this
			// run.
			Ide.Do(() => Ide.Editor.Text = "Sub Globals\r\nEnd Sub\r\n\r\nSub App_Start\r\n AddObject(\"c2\", \"Calculator\")\r\n c2.New2(9)\r\n c2.Total = c2.Add(c2.Total, 1)\r\n c2.Name = \"n\"\r\n"
				+ " Msgbox(c2.Name & c2.Total & c2.Add(2,3) & c2.Total)\r\n c2.Finish\r\n Msgbox(calc.Total)\r\nEnd Sub\r\n\r\n"
				+ "Sub c2_Done\r\n Msgbox(\"done \" & Sender)\r\nEnd Sub\r\n");
			List<string> said = Run();
			// The first message joins Name, Total, Add(2,3) and Total again; the second comes from
			// the Done event.
			Assert.Equal(new[] { "n1055", "done c2" }, said.Take(2));
			Assert.Contains("Object must first be created using New method.", said[2]);
			// Removes the first listed object, which here is calc, the only one added.
			Ide.Do(() => ((MenuItem)Ide.Get(Ide.Form, "removeObjectsMenu")).MenuItems[0].PerformClick());
			Ide.Do(() => Ide.Editor.Text = "Sub Globals\r\nEnd Sub\r\n\r\nSub App_Start\r\n calc.New1\r\nEnd Sub\r\n");
			Assert.Contains("calc is not a known control or object.", Run().Single());
			Ide.Call("NewFile");
		}

		[Fact]
		public void ACodeFileIsAddedToTheMainModuleAtRun()
		{
			string dir = Path.GetDirectoryName(SaveNewProject());
			File.WriteAllText(Path.Combine(dir, "helpers.txt"), "Sub Twice(x)\n Return x * 2\nEnd Sub\n");
			Ide.Do(() => frmInclude.alDevice.Add("helpers.txt"));
			Ide.Do(() => Ide.Editor.Text = "Sub Globals\r\nEnd Sub\r\n\r\nSub App_Start\r\n Msgbox(Twice(21))\r\nEnd Sub\r\n");
			Assert.Equal(new[] { "42" }, Run());
			// helpers.txt stays listed, so the run must still fail because gone.txt is missing.
			Ide.Do(() => frmInclude.alDevice.Add("gone.txt"));
			Assert.Contains("Error loading file: \ngone.txt", Run().Single());
			Ide.Call("NewFile");
		}

		/// <summary>A new project saved through File > Save As in a folder of its own.</summary>
		static string SaveNewProject()
		{
			// A Guid makes the folder unique, so files left by earlier runs can't collide.
			string dir = Path.Combine(Path.GetTempPath(), "comp" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Ide.Call("NewFile");
			Ide.Do(() => ((SaveFileDialog)Ide.Get(Ide.Form, "saveFileDialog1")).InitialDirectory = dir);
			IAsyncResult r = Ide.Form.BeginInvoke((Action)(() => Ide.Call("mnuSaveAs_Click", null, null)));
			Pick(Modal("DialogForm"), "calc.sbp", "Save");
			Ide.Form.EndInvoke(r);
			return Path.Combine(dir, "calc.sbp");
		}

		/// <summary>Tools > Add Object > the class, and the object's name.</summary>
		static void AddObject(string className, string name)
		{
			// Single throws unless the class appears exactly once in the menu, so the library must
			// already be loaded.
			Ide.Do(() => ((MenuItem)Ide.Get(Ide.Form, "addObjectsMenu")).MenuItems.Cast<MenuItem>().Single(m => m.Text == className).PerformClick());
			Ide.Do(() => ((TextBox)Ide.Get(Ide.Form, "txtInput")).Text = name);
			Ide.Call("btnCloseInput_Click", null, null);
		}

		/// <summary>Runs the program (File > Run) and closes each dialog it shows; gives their messages.</summary>
		static List<string> Run()
		{
			List<string> said = new List<string>();
			IAsyncResult r = Ide.Form.BeginInvoke((Action)(() => Ide.Call("button1_Click", null, null)));
			// Polls at most 400 times, 50 ms apart, about 20 seconds, and stops as soon as the run
			// handler has returned.
			for (int i = 0; i < 400 && !r.IsCompleted; i++) {
				Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
				if (d != null) {
					// Message boxes keep their text in msgbox_text; any other dialog gives its
					// title instead.
					FieldInfo text = d.GetType().GetField("msgbox_text", All);
					said.Add(text != null ? (string)text.GetValue(d) : d.Text);
					// Closing the dialog on the IDE thread lets the program go on to its next
					// statement.
					Ide.Do(() => d.Close());
				}
				Thread.Sleep(50);
			}
			Ide.Form.EndInvoke(r);
			return said;
		}

		static Form Modal(string type)
		{
			for (int i = 0; i < 200; i++) {
				// Matched by class name alone, e.g. "DialogForm" for the file dialogs; gives up
				// after 200 polls of 50 ms, about 10 seconds.
				Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && f.GetType().Name == type);
				if (d != null)
					return d;
				Thread.Sleep(50);
			}
			throw new TimeoutException("No " + type + ".");
		}

		static void Press(Form dialog, string button)
		{
			// The ampersand of a mnemonic is removed, so "&Yes" matches "Yes"; First throws if no
			// button matches.
			Ide.Do(() => dialog.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick());
		}

		/// <summary>Types a file name into a file dialog and accepts it.</summary>
		static void Pick(Form dialog, string file, string button)
		{
			// Only a plain ComboBox of DropDown style is taken, which picks the file-name box out
			// of the dialog's other combo boxes.
			Ide.Do(() => dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file);
			Press(dialog, button);
		}
	}
}
