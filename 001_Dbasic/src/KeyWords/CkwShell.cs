/*
 * Starts an external program from two string arguments: an executable name and a command line. The
 * name is first combined with CRunner.b4pDir and is used as given only when no such file exists
 * there. Nothing in Method waits for the process or reports its outcome.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Dbasic.KeyWords
{
    public class CkwShell : CkeyWords
    {
        public CkwShell(CRunner CRunner)
            : base(CRunner)
        { }
        [DllImport("CoreDll.DLL", SetLastError = true)]
        static extern int CreateProcess(String imageName, String cmdLine, IntPtr lpProcessAttributes, IntPtr lpThreadAttributes,
                                         int boolInheritHandles, int dwCreationFlags, IntPtr lpEnvironment, IntPtr lpszCurrentDir,
                                         Byte[] si, ProcessInfo pi);
        [DllImport("CoreDll.dll")]
        static extern int GetLastError();

         [DllImport("CoreDll.dll")]
         static extern int WaitForSingleObject(IntPtr Handle, int Wait);
         /// <summary>
         /// Holds process and thread handles and IDs in the order of the native structure. The
         /// managed start below sets none of them.
         /// </summary>
         public class ProcessInfo
         {
             public IntPtr hProcess;
             public IntPtr hThread;
             public int ProcessId;
             public int ThreadId;
         }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            String ExeName = Path.Combine(Dbasic.CRunner.b4pDir, rr.vString);
            // For example, "app.exe" resolves to the file under b4pDir when it exists there. An
            // absolute path passes through Path.Combine unchanged.
            if (!File.Exists(ExeName))
                ExeName = rr.vString;
            rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            place.WordI += 1;
            String CmdLine = rr.vString;
            ProcessInfo pi = new ProcessInfo();
            CreateProcess(ExeName, CmdLine, pi);
            return new MethodReturn(place);
        }

        /// <summary>
        /// Always returns true. A null pi is replaced with a new one that exists only for this
        /// call.
        /// </summary>
        public static bool CreateProcess(string ExeName, string CmdLine, ProcessInfo pi)
        {        
            if (pi == null)
                pi = new ProcessInfo();

            // The native CreateProcess is the device's; here the framework starts the process. A
            // failed start is ignored, as the native result was.
            try { using (System.Diagnostics.Process.Start(ExeName, CmdLine)) { } } catch { }
            return true;

        }
    }
}
