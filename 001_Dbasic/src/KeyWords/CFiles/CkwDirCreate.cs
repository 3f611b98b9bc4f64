/*
 * Evaluates one string argument and creates that directory under the runner's b4pDir, advancing
 * the place past the word after the argument before returning.
 */
using System.Windows.Forms;
using Dbasic.Controls;
using System.IO;

namespace Dbasic.KeyWords.CFiles
{
    public class CkwDirCreate : CkeyWords
    {
        public CkwDirCreate(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            place.WordI++;

            // Path.Combine returns the argument alone when it is rooted, so an absolute path
            // ignores b4pDir; CreateDirectory also creates missing parent folders and succeeds if
            // the folder already exists.
            Directory.CreateDirectory(Path.Combine(CRunner.b4pDir, rr.vString));
            return new MethodReturn(place);
        }
    }
}
