/*
 * Calls a sub whose name is computed at run time. The evaluated name is lowercased and fixed with
 * the current module's name, then looked up in htSubs. CheckSubTarget then limits the target to at
 * most three parameters, all strings and none ByRef. One argument is evaluated per parameter and
 * stored as a RegularString local under that parameter's name. StartSub runs the sub with those
 * locals, and its result becomes this keyword's string value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dbasic.KeyWords
{
    public class CkwCallSub : CkeyWords
    {
        public CkwCallSub(CRunner CRunner)
            : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;

            RunReturn rr1 = CRunner.RunCode(place, true, true, ref locals);
            place = rr1.place;
            Dictionary<string, RegularVariable> localVariables = new Dictionary<string, RegularVariable>();

            string subName = Dbasic.CRunner.FixRuntimeControlName(rr1.vString.ToLower(CRunner.cul), CRunner.GetModuleName(ref place));
            // A name missing from htSubs raises an error that points to the module prefix, because
            // names are resolved against the calling module.
            if (!CRunner.htSubs.ContainsKey(subName))
            {
                throw new Exception("Sub " + rr1.vString + " was not found. Did you forget the module prefix?");
            }
            Sub sub = CRunner.htSubs[subName];
            CheckSubTarget(sub);
            // Exactly one argument is read per parameter name, and each WordI++ first steps over
            // the word before that argument; extra arguments are not consumed here.
            for (int i = 0; i < sub.varsNames.Count; i++)
            {
                place.WordI++;

                rr1 = CRunner.RunCode(place, true, true, ref locals);
                place = rr1.place;

                localVariables.Add(sub.varsNames[i], new RegularString(rr1.vString));
            }

            place.WordI++;

            // After the last argument, the place must still fall inside the line's words; running
            // past the end means the closing word or the arguments were missing.
            if (place.WordI >= CRunner.lines[place.LineI].words.Count)
            {
                throw new Exception("Missing parameters.");
            }

            return new MethodReturn(place, CRunner.StartSub(sub.place, localVariables, sub).ToStringValue(), 0);
        }

        /// <summary>
        /// Rejects any target with more than three parameters, any non-string parameter, or any
        /// ByRef parameter, because arguments are only ever passed as RegularString values that are
        /// not written back.
        /// </summary>
        private void CheckSubTarget(Sub sub)
        {
            if (sub.parametersTypes.Count > 3)
            {
                throw new Exception("CallSub can only be used for subs with up to 3 parameters.");
            }
            for (int i = 0; i < sub.parametersTypes.Count; i++)
            {
                if (sub.parametersTypes[i] != typeof(string))
                {
                    throw new Exception("CallSub target must only have string parameters.");
                }
                else if (sub.byrefs[i])
                {
                    throw new Exception("CallSub target cannot have ByRef parameters.");
                }
            }
        }
    }
}
