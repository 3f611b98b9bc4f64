using System.Windows.Forms;
using Dbasic.DesignControls;

namespace Dbasic
{
    public class frmDesign : Form, IDesignControl
    {
        public enum MouseMode { None }
    }
}
