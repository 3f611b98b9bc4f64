using System.Windows.Forms;
using Dbasic.Controls;

namespace Dbasic.KeyWords.AddObjects
{
    /// <summary>
    /// Delegates to the list box helper through its addListBox method, which returns the new
    /// position.
    /// </summary>
    public class CkwAddListBox : CkeyWords
    {
        public CkwAddListBox(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CListBox.addListBox(place, ref locals).place);
        }
    }
}
