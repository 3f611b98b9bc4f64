/*
 * Lets scripts keep named stacks of strings. A stack is created either from a designer description
 * by ShortAdd or at run time by addStack. Each is stored in CRunner.htControls under its
 * lowercased name, paired with this handler. Property then finds it by name and pushes, peeks,
 * pops, counts or clears it, returning the place where reading continues.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Dbasic.Controls
{
    public class CStack : CControls
    {
        public CStack(CRunner CRunner) : base(CRunner) { }

        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            RunReturn runReturn;
            Stack stack = (Stack)((WrapControl)CRunner.htControls[name]).control;
            place.WordI++;
            string property = CRunner.nextWord(true, ref place).Value;
            if (assign) place.WordI++;

            switch (property)
            {
                //metodot
                case "push":
                    // A push needs its argument in parentheses. Any other word here raises a
                    // script error before anything is evaluated.
                    if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                        CRunner.ThrowError("Missing \"(\".", place.LineI);

                    runReturn = CRunner.RunCode(place, true, true, ref locals);
                    place = runReturn.place;
                    // Moves past the word that follows the evaluated argument.
                    place.WordI++;

                    // Every pushed item is the string result of the expression, which is why peek
                    // and pop can cast back to string.
                    stack.Push(runReturn.vString);
                    return new MethodReturn(place);
                case "peek":
                    // Peek and pop on an empty System.Collections.Stack throw
                    // InvalidOperationException; nothing here checks Count first.
                    return new MethodReturn(place, (string)stack.Peek(), 0);
                case "count":
                    return new MethodReturn(place, stack.Count.ToString(CRunner.cul), 0);
                case "pop":
                    return new MethodReturn(place, (string)stack.Pop(), 0);
                case "clear":
                    stack.Clear();
                    return new MethodReturn(place);
            }

            return new MethodReturn(place);
        }
        public override void AddRunTimeEvent(Object sender, string name) { return; }

        /// <summary>
        /// Handles the statement that creates a stack. The name comes from evaluating an
        /// expression, so it can be computed. It is lowercased before it becomes the htControls
        /// key.
        /// </summary>
        public MethodReturn addStack(Place place, ref Locals locals)
        {
            Stack stack;
            RunReturn nameRun;
            string name;
            place.WordI++;
            nameRun = CRunner.RunCode(place, true, true, ref locals);
            place = nameRun.place;
            name = nameRun.vString.ToLower(CRunner.cul);
            place.WordI++;
            stack = new Stack();
            CRunner.htControls.Add(name, new WrapControl(stack, this));
            return new MethodReturn(place);
        }
        public override void ShortAdd(string s)
        {
            Stack stack = new Stack();
            int left, top, width, height;
            string controlName, formName;
            // The parser also yields a position and size, but only the control name is used.
            CBuildDesigner.ArrayListGetProperties(s, out formName, out controlName, out left, out top, out width, out height);
            CRunner.htControls.Add(controlName.ToLower(CRunner.cul), new WrapControl(stack, this));
        }
    }
}
