/*
 * Opens help windows from the main window's Help handlers and checks the text they show. Help
 * starts a handler asynchronously, polls up to 200 times, 50 ms apart, for a visible frmHelp, runs
 * the check on the IDE thread, and in finally closes the window through its OK menu and waits for
 * the handler to return, so a failed check still leaves no window open. Item walks a window's menu
 * by item text and throws on an unknown one.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Dbasic.Tests
{
	public class HelpTests
	{
		/// <summary>
		/// Runs a File > Help handler of the main window, gives the frmHelp it shows to check, then
		/// closes it with its OK menu.
		/// </summary>
		static void Help(string handler, Action<frmHelp> check)
		{
			IAsyncResult r = Ide.Form.BeginInvoke((Action)(() => Ide.Call(handler, null, null)));
			frmHelp f = null;
			for (int i = 0; i < 200 && f == null; i++) {
				Thread.Sleep(50);
				f = Application.OpenForms.OfType<frmHelp>().FirstOrDefault(h => h.Visible);
			}
			Assert.NotNull(f);
			try {
				Ide.Do(() => check(f));
			}
			finally {
				Ide.Do(() => Item(f, "OK").PerformClick());
				Ide.Form.EndInvoke(r);
			}
		}

		static TextBox Text(frmHelp f) { return (TextBox)Ide.Get(f, "textBox1"); }

		static MenuItem Item(frmHelp f, params string[] path)
		{
			Menu m = f.Menu;
			foreach (string s in path)
				m = m.MenuItems.Cast<MenuItem>().First(i => i.Text == s);
			return (MenuItem)m;
		}

		[Fact]
		public void HelpPagesShowTheirFilesAndAboutTheVersion()
		{
			Help("mnuGeneral_Click", f => Assert.StartsWith("General\r\n\r\nThe IDE\r\n", Text(f).Text));
			Help("mnuConstants_Click", f => Assert.Contains("cRed, cBlue", Text(f).Text));
			Help("mnuKeywords_Click", f => {
				Item(f, "Keywords", "Math").PerformClick();
				// Choosing a keyword section moves the selection start to that section's "*"
				// heading.
				Assert.StartsWith("*Math\r\n", Text(f).Text.Substring(Text(f).SelectionStart));
				// Selects the four letters after the "*", which Copy must put on the clipboard.
				Text(f).Select(Text(f).SelectionStart + 1, 4);
				Item(f, "Copy").PerformClick();
				Assert.Equal("Math", Clipboard.GetText());
			});
			Assert.Contains("Trial Version", Ide.Dialog(() => Ide.Call("mnuAbout_Click", null, null)));
		}

		[Fact]
		public void EveryControlAndMemberInControlsTxtHasItsText()
		{
			Help("mnuControls_Click", f => {
				MenuItem controls = Item(f, "Controls");
				// Each entry of Controls and of its More submenu, without the More entry itself.
				foreach (MenuItem c in controls.MenuItems.Cast<MenuItem>().Concat(Item(f, "Controls", "More").MenuItems.Cast<MenuItem>()).Where(c => c.Text != "More")) {
					c.PerformClick();
					Assert.StartsWith(c.Text + "\r\n", Text(f).Text);
					MenuItem[] members = Item(f, "Properties").MenuItems.Cast<MenuItem>().ToArray();
					Assert.NotEmpty(members);
					foreach (MenuItem m in members) {
						m.PerformClick();
						// Each member page starts with its name, then one non-empty line without
						// "@" and a line break.
						Assert.Matches("^" + m.Text + "\r\n[^@\r\n]+\r\n", Text(f).Text);
					}
				}
			});
		}
	}
}
