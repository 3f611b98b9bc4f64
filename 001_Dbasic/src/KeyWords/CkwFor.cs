/*
 * Runs a For loop over a numeric variable. The header assigns the start value, the end is
 * evaluated once, and an optional step gives the increment. The body reruns from the same place
 * while the variable stays within the end. Afterwards, control resumes at the place stored in
 * alGotoWords for this For.
 */
using System;
using Dbasic;
using Dbasic.Other;
using System.Collections.Generic;

namespace Dbasic.KeyWords
{
	public class CkwFor : CkeyWords
	{
		public CkwFor(CRunner CRunner):
			base(CRunner){}
		
		public override MethodReturn Method(Place place, ref Locals locals)
		{
            this.CRunner.blnExitFlag = false;
			RunReturn rt;
            double start,end;        
            double jump = 0;
            

			int i = CRunner.GetWord(place.LineI, place.WordI).Level;
            string iterator = CRunner.GetWord(place.LineI, place.WordI + 1).Value;


            if (CRunner.GetWord(place.LineI, place.WordI + 2).Value == "(") {
                CRunner.ThrowError("Index cannot be an array variable.", place.LineI);
            }

            // RunCode from the For word handles the start assignment, and its value is read back
            // from the variable below.
            rt = CRunner.RunCode(place, true, true, ref locals);
            place = rt.place;
            place.WordI++;

            rt = CRunner.RunCode(place, false, true, ref locals);
			end = rt.vDouble;
            place = rt.place;

            // With nothing after the end value the step is 1; a step word supplies its own value.
            if (CRunner.CheckNextWord(place)) {
                if (CRunner.nextWord(true, ref place).Value == "step") {
                    rt = CRunner.RunCode(place, false, true, ref locals);
                    jump = rt.vDouble;
                    place = rt.place;
                }

            } else {
                jump = 1;
            }

            Dictionary<string, RegularVariable> vars = null;

            // A local variable of this name takes precedence over a global one.
            if (locals.Reg.ContainsKey(iterator)) {
                vars = locals.Reg;
            } else {
                vars = CRunner.globals.Reg;
            }

            if ((vars[iterator].VariableType != typeof(string)) && (vars[iterator].VariableType != typeof(double))) {
                throw new Exception("The iterator variable must be declared as Number, String or undefined type.");
            }

            start = vars[iterator].ToDoubleValue();

            if (jump > 0) {

                while (start <= end) {

                    // place is not taken from rt, so every pass restarts the body at the same
                    // word.
                    rt = CRunner.RunCode(place, true, false, ref locals);

                    if ((CRunner.blnReturnFlag) || (CRunner.blnExitFlag)) break;

                    if (rt.word.Value != "next") {
                        CRunner.ThrowError("Syntax error.", rt.place.LineI);
                    }

                    // Reading the variable again honours any change the body made to it. For
                    // example, For i = 1 to 3 runs the body with 1, 2 and 3 and leaves i at 4.
                    start = vars[iterator].ToDoubleValue();
                    start = start + jump;
                    vars[iterator].FromNumber(start);

                }

            } else if (jump < 0) {

                while (start >= end) {

                    rt = CRunner.RunCode(place, true, false, ref locals);

                     if ((CRunner.blnReturnFlag) || (CRunner.blnExitFlag)) break;

                    if (rt.word.Value != "next") {
                        CRunner.ThrowError("Syntax error.", rt.place.LineI);
                    }

                    start = vars[iterator].ToDoubleValue();
                    start = start + jump;
                    vars[iterator].FromNumber(start);

                }


            }

            CRunner.blnExitFlag = false;

            place = (Place)CRunner.alGotoWords[i];

            return new MethodReturn(place);
		}
	}
}
