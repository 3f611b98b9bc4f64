/*
 * Checks the IDE's start: a new file opens the main module template, and the launcher started with
 * mono from a temp folder maps the library that sits beside it in the program folder, as read from
 * the process's /proc maps.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Dbasic.Tests
{
	public class StartTests
	{
		[Fact]
		public void TheIdeOpensWithTheMainModuleTemplate()
		{
			Ide.Call("NewFile");
			string text = Ide.Do(() => Ide.Editor.Text);
			Hashtable pages = (Hashtable)Ide.Get(Ide.Form, "htCodePages");
			Assert.Contains("main", pages.Keys.Cast<object>().Select(k => k.ToString()));
			Assert.StartsWith("Sub Globals\r\n", text);
			Assert.Contains("Sub App_Start\r\n Form1.Show\r\nEnd Sub", text);
		}

		[Fact]
		public void TheLauncherLoadsTheLibraryBesideItFromAnotherFolder()
		{
			string dir = Steps.TempDir();
			Process p = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(CReturnPath.AppPath(), "B4P.exe") + "\"") { WorkingDirectory = dir, UseShellExecute = false });
			try {
				bool loaded = false;
				// Polls the process's memory map up to 100 times, 100 ms apart, until the
				// library's full path appears.
				for (int i = 0; i < 100 && !loaded; i++, Thread.Sleep(100))
					loaded = File.ReadAllText("/proc/" + p.Id + "/maps").Contains(Path.Combine(CReturnPath.AppPath(), "Basic4ppc.dll"));
				Assert.True(loaded);
			}
			finally {
				p.Kill();
				p.WaitForExit();
				Directory.Delete(dir, true);
			}
		}
	}
}
