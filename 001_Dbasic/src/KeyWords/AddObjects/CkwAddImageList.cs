/*
 * Runs the add-image-list statement by passing the place and locals to the image list helper, then
 * continues from the place it returns.
 */
namespace Dbasic.KeyWords.AddObjects
{
    public class CkwAddImageList : CkeyWords
    {
        public CkwAddImageList(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(CRunner.CImageList.addImageList(place, ref locals).place);
        }
    }
}
