/*
 * Sets gotoPlace to a label's place and raises blnGotoFlag and blnReturnFlag, which make running
 * Do, For and If bodies stop. The place itself is returned unchanged, and an unknown label causes
 * ThrowError.
 */
using System;

namespace Dbasic.KeyWords
{
	public class CkwGoto : CkeyWords
	{
		public CkwGoto(CRunner CRunner):
			base(CRunner){}

        public override MethodReturn Method(Place place, ref Locals locals)
        {

			string labelName = CRunner.nextWord(true, ref place).Value;

			if(CRunner.htLabels.Contains(labelName))
			{
				CRunner.blnGotoFlag = true;
                CRunner.blnReturnFlag = true;
                CRunner.gotoPlace = (Place)CRunner.htLabels[labelName];
			}
			else
			{
				CRunner.ThrowError("Can't find Label: " + labelName + ".", place.LineI);
			}

            return new MethodReturn(place);
		}
	}
}
