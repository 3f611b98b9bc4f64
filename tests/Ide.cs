using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dbasic;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Dbasic.Tests
{
	/// <summary>
	/// The IDE as the launcher starts it: Form1.Main on a thread of its own. Descriptions.LoadDesc
	/// may run once a process, so every test shares this one window and works on its thread.
	/// </summary>
	public static class Ide
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		public static readonly Form1 Form = Start();

		static Form1 Start()
		{
			Thread t = new Thread(() => typeof(Form1).GetMethod("Main", All).Invoke(null, new object[] { new string[0] }));
			t.SetApartmentState(ApartmentState.STA);
			t.IsBackground = true;
			t.Start();
			for (int i = 0; i < 600; i++) {
				Form1 f = Application.OpenForms.OfType<Form1>().FirstOrDefault();
				if (f != null && f.IsHandleCreated)
					return f;
				Thread.Sleep(100);
			}
			throw new TimeoutException("The IDE did not start.");
		}

		/// <summary>Runs f on the IDE's thread.</summary>
		public static T Do<T>(Func<T> f) { return (T)Form.Invoke(f); }
		public static void Do(Action a) { Form.Invoke(a); }

		/// <summary>Calls a handler or method of the main window by name, on its thread.</summary>
		public static object Call(string method, params object[] args)
		{
			return Do(() => typeof(Form1).GetMethod(method, All).Invoke(typeof(Form1).GetMethod(method, All).IsStatic ? null : Form, args));
		}

		/// <summary>
		/// Runs a on the IDE's thread and closes the first modal dialog it opens; gives the dialog's
		/// message, or null when a ends without one.
		/// </summary>
		public static string Dialog(Action a)
		{
			IAsyncResult r = Form.BeginInvoke(a);
			for (int i = 0; i < 200; i++) {
				Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
				if (d != null) {
					FieldInfo text = d.GetType().GetField("msgbox_text", All);
					string message = text != null ? (string)text.GetValue(d) : d.Text;
					Do(() => d.Close());
					Form.EndInvoke(r);
					return message;
				}
				if (r.IsCompleted) {
					Form.EndInvoke(r);
					return null;
				}
				Thread.Sleep(50);
			}
			throw new TimeoutException("No dialog and no end.");
		}

		public static object Get(object o, string name)
		{
			Type t = o as Type ?? o.GetType();
			object target = o is Type ? null : o;
			for (; t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, All);
				if (f != null) return f.GetValue(target);
				PropertyInfo p = t.GetProperty(name, All);
				if (p != null) return p.GetValue(target, null);
			}
			throw new MissingMemberException(name);
		}

		public static TextBox Editor { get { return (TextBox)Get(Form, "textBox1"); } }
	}
}
