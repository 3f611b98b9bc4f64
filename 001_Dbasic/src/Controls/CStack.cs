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
            Stack cont = (Stack)((WrapControl)CRunner.htControls[name]).control;
            place.WordI++;
            string property = CRunner.nextWord(true, ref place).Value;
            if (assign) place.WordI++;

            switch (property)
            {
                //metodot
                case "push":
                    // push needs "(" next; the value is then evaluated and only its string result
                    // is pushed, so the string casts in peek and pop hold.
                    if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                        CRunner.ThrowError("Missing \"(\".", place.LineI);

                    runReturn = CRunner.RunCode(place, true, true, ref locals);
                    place = runReturn.place;
                    // Step one word past where evaluation stopped.
                    place.WordI++;

                    cont.Push(runReturn.vString);
                    return new MethodReturn(place);
                // Peek and Pop throw InvalidOperationException on an empty stack, so scripts can
                // test count first.
                case "peek":
                    return new MethodReturn(place, (string)cont.Peek(), 0);
                case "count":
                    return new MethodReturn(place, cont.Count.ToString(CRunner.cul), 0);
                case "pop":
                    return new MethodReturn(place, (string)cont.Pop(), 0);
                case "clear":
                    cont.Clear();
                    return new MethodReturn(place);
            }

            return new MethodReturn(place);
        }
        public override void AddRunTimeEvent(Object sender, string name) { return; }

        /// <summary>
        /// Creates a stack at run time, named by a script expression and lowercased with
        /// CRunner.cul; Add throws if the name is already in use.
        /// </summary>
        public MethodReturn addStack(Place place, ref Locals locals)
        {
            Stack cont;
            RunReturn nameRun;
            string name;
            place.WordI++;
            nameRun = CRunner.RunCode(place, true, true, ref locals);
            place = nameRun.place;
            name = nameRun.vString.ToLower(CRunner.cul);
            place.WordI++;
            cont = new Stack();
            CRunner.htControls.Add(name, new WrapControl(cont, this));
            return new MethodReturn(place);
        }
        public override void ShortAdd(string s)
        {
            Stack cont = new Stack();
            int length, posBegin, left, top;
            string nameUser, obj;
            // The array-list reader parses the designer line; only the name is used.
            CBuildDesigner.ArrayListGetProperties(s, out obj, out nameUser, out length, out posBegin, out left, out top);
            CRunner.htControls.Add(nameUser.ToLower(CRunner.cul), new WrapControl(cont, this));
        }
    }
}
