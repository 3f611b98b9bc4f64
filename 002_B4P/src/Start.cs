using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;

namespace B4P
{
	class Start
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the thread that shows the message
		/// box.
		/// </summary>
		[STAThread()]
		static void Main(string[] args)
		{
			new Start(args);
		}

		public Start(string[] args)
		{
			try
			{
				// The library is beside the launcher, whatever folder the launcher was started from.
				Assembly thisExe = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath), "Basic4ppc.dll"));
				// Passing true makes a missing type throw here instead of returning null, so the
				// catch reports it.
				Type t1 = thisExe.GetType("Dbasic.Form1", true);
				MethodInfo minfo = t1.GetMethod("Main", BindingFlags.NonPublic|BindingFlags.Static);
				minfo.Invoke(null, new Object[] { args });
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
	}
}
