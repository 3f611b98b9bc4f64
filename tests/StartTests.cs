using System.Collections;
using System.Linq;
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
	}
}
