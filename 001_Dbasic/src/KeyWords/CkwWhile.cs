namespace Dbasic.KeyWords
{
	/// <summary>
	/// Implements Do While ... Loop; the condition is tested before each pass, so the body may
	/// not run at all. CkwUntil leaves when the condition is true instead.
	/// </summary>
	public class CkwWhile : CkeyWords
	{
		protected bool until;

		public CkwWhile(CRunner CRunner)
            : base(CRunner)
		{
            
		}

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            this.CRunner.blnExitFlag = false;
            RunReturn rt;

            // Level indexes alGotoWords, where the place of the matching Loop is stored.
            int i = this.CRunner.GetWord(place.LineI, place.WordI).Level;

            Place WhilePlace = place;
            Place DoPlace = new Place(place.LineI + 1, -1);

            while(true){

                // The condition follows the "do while" or "do until" word.
                place = WhilePlace;
                if (this.CRunner.Condition(ref place, ref locals) == until) break;

                rt = CRunner.RunCode(DoPlace, true, false, ref locals);

                if (this.CRunner.blnReturnFlag || this.CRunner.blnExitFlag)  break;

                // check Loop 
                if (rt.word.Value != "loop") {
                    CRunner.ThrowError("Syntax error.", rt.place.LineI);
                }
            } 
            // Clears the Exit flag so an enclosing loop does not also stop.
            this.CRunner.blnExitFlag = false;

            place = (Place)CRunner.alGotoWords[i];

            return new MethodReturn(place);
        }
	}
}
