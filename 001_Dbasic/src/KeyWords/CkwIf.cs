/*
 * Runs If statements in two forms, each running at most one branch. A single-line If finds where
 * its then and else parts start from the second word on the line. A block If reads a table in
 * alGotoWords that lists its else if, else and end if places and the place after the block.
 */
using System;

namespace Dbasic.KeyWords
{
	public class CkwIf : CkeyWords
	{
		public CkwIf(CRunner CRunner):
			base(CRunner){}

        public override MethodReturn Method(Place place, ref Locals locals)
        {
			RunReturn rt;
			bool condition;


            if (this.CRunner.GetWord(place.LineI, 1).sugMila == Word.SugMila.Klali) { // single line if statement ( no end if to skip)
                place.WordI++;
                condition = CRunner.Condition(ref place, ref locals);

                if (condition == true) {
                    // The Level of that word is the index where the then part begins.
                    place.WordI = CRunner.GetWord(place.LineI, 1).Level;
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;

                    place.WordI = -1;
                    place.LineI++;

                } else {
                    // Its KeyWord holds the start of the else part as a negative number. For
                    // example, -7 means the else part begins at word 7, and zero or a positive
                    // value means there is none.
                    int gotoWord = -CRunner.GetWord(place.LineI, 1).KeyWord;

                    if (gotoWord > 0) {
                        place.WordI = gotoWord;
                        rt = CRunner.RunCode(place, true, true, ref locals);
                        place = rt.place;
                    } else {
                        place.LineI++;
                        place.WordI = -1;
                    }

                }

                return new MethodReturn(place);
            }


            else {

                int i = CRunner.GetWord(place.LineI, place.WordI).Level;
                // alGotoWords[i] holds the table length goTo, followed by pairs of a branch word
                // and its place, and alGotoWords[i + goTo] is the place after the block. For
                // example, with goTo 5, entries i+1 and i+2 describe an else if, i+3 and i+4 an
                // else, and i+5 is the exit.
                int goTo = (int)CRunner.alGotoWords[i];

                condition = CRunner.Condition(ref place, ref locals);
                place.WordI++;

                

                if (condition == true) {
                    place.WordI = -1;
                    place.LineI++;

                    rt = CRunner.RunCode(place, true, false, ref locals);

                    place = (Place)CRunner.alGotoWords[i + goTo];

                    // The body must stop at a word whose sugMila is Klali, unless Exit or the
                    // return flag stopped it first.
                    if (rt.word.sugMila != Word.SugMila.Klali && CRunner.blnExitFlag == false
                        && CRunner.blnReturnFlag == false) {
                        CRunner.ThrowError("Syntax error.", rt.place.LineI);
                    }

                    return new MethodReturn(place);
                }

                int j = 1;

                while (j < goTo) {

                    string gotoPoint = (string)CRunner.alGotoWords[i + j];
                    place = (Place)CRunner.alGotoWords[i + j + 1];

                    j = j + 2;

                    switch (gotoPoint) {
                        case "else if":
                            // The condition is read from the else if line, then place moves to the
                            // start of the next line, where the branch body begins.
                            condition = CRunner.Condition(ref place, ref locals);
                            place.WordI = -1;
                            place.LineI++;
                            if (condition == false) { continue; }
                            else { goto case "else"; }

                        case "else":
                            rt = CRunner.RunCode(place, true, false, ref locals);

                            place = (Place)CRunner.alGotoWords[i + goTo];

                            if (rt.word.sugMila != Word.SugMila.Klali && CRunner.blnExitFlag == false
                                && CRunner.blnReturnFlag == false) {
                                CRunner.ThrowError("Syntax error.", rt.place.LineI);
                            }


                            return new MethodReturn(place);

                        case "end if":
                            return new MethodReturn(place);
                        default:
                            throw new Exception("Syntax error.");
                    }
                }

                
                return new MethodReturn(place);
            }
        }
	}
}
