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
      // Location is the path of the running assembly, and removing the file name leaves the
      // application's folder.
      string sPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      return sPath;
    }
    #endregion
  }
}
