/*
 * Runs the add-image-button statement by passing the place and locals to the image button helper,
 * then continues from the place it returns.
 */
using System.Windows.Forms;

namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddImageButton : CkeyWords
    {
        public CkwAddImageButton(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CImageButton.addImageButton(place, ref locals).place);
        }
    }
}
