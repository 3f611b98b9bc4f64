/*
 * Runs a Do loop. Each pass runs the body from the next line until RunCode stops at a loop word,
 * then tests the condition after that word. Exit or a return flag ends the loop early.
 */
namespace Dbasic.KeyWords
{
	public class CkwDo : CkeyWords
	{
		public CkwDo(CRunner CRunner)
            : base(CRunner)
		{
            
		}

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            this.CRunner.blnExitFlag = false;
            RunReturn rt;
            bool blnWhile;

            int i = this.CRunner.GetWord(place.LineI, place.WordI).Level;

            Place DoPlace = new Place(place.LineI + 1, -1);

            while(true){    

                rt = CRunner.RunCode(DoPlace, true, false, ref locals);
                place = rt.place;
                place.WordI++;

                if (this.CRunner.blnReturnFlag || this.CRunner.blnExitFlag)  break;

                // check Loop 
                if (rt.word.Value != "loop") {
                    CRunner.ThrowError("Syntax error.", rt.place.LineI);
                }

                blnWhile = (this.CRunner.nextWord(true, ref place).Value == "while") ? true : false;

                // A pass repeats only when the condition equals blnWhile. So loop while x repeats
                // while x is true, and any other word there repeats while x is false.
                if ((this.CRunner.Condition(ref place, ref locals)) != blnWhile) break;
                else place = DoPlace;


            } 
            // Cleared so that an Exit consumed here does not also stop an enclosing loop.
            this.CRunner.blnExitFlag = false;

            place = (Place)CRunner.alGotoWords[i];

            // to skip loop statement
            place.LineI++;
            place.WordI = -1;
 

            return new MethodReturn(place);
        }
	}
}
