/*
 * Returns the directory part of a path string without using b4pDir or the disk.
 */
using System.IO;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwFileDirName : CkeyWords
	{
		public CkwFileDirName(CRunner CRunner):
			base(CRunner){}

        public override MethodReturn Method(Place place, ref Locals locals)
        {

            place.WordI ++;
            RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            place.WordI ++;

            // For a\b\c.txt this gives a\b, and a bare c.txt gives an empty string.
            return new MethodReturn(place, Path.GetDirectoryName(rt.vString), 0);
		}
	}
}
