/*
 * Starts a Windows Forms program kept in a separate library: it loads that library from the
 * launcher's folder, finds a non-public static Main by reflection and passes the command-line
 * arguments to it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace B4P
{
	class Start
	{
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
				Assembly library = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath), "Basic4ppc.dll"));
				// Passing true makes a missing type throw, so the catch below reports it.
				Type formType = library.GetType("Dbasic.Form1", true);
				MethodInfo mainMethod = formType.GetMethod("Main", BindingFlags.NonPublic|BindingFlags.Static);
				// The target is null because Main is static.
				mainMethod.Invoke(null, new Object[] { args });
			}
			catch (Exception ex)
			{
				// Any exception that Main throws arrives here wrapped in a
				// TargetInvocationException.
				MessageBox.Show(ex.ToString());
			}
		}
	}
}
