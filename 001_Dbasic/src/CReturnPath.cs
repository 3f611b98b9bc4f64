using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Dbasic
{
  public class CReturnPath
  {
    #region BASIC

    public CReturnPath() {
    }
    #endregion

    #region METHODS
    public static string AppPath()
    {
      // CodeBase is the URI the running assembly was loaded from (a shadow copy keeps it), and
      // removing the file name from its local path leaves the application's folder.
      return Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
    }
    #endregion
  }
}
