/*
 * Exposes a string-keyed CEnhancedHashtable to scripts. addHashtable or ShortAdd registers one in
 * CRunner.htControls under a lowercased name, wrapped in a WrapControl that points back to this
 * class. Property later finds it by name, reads the member word that follows, and runs the
 * matching operation. It evaluates each argument with CRunner.RunCode and moves the shared Place
 * cursor past the words it used. Results come back as strings in a MethodReturn, with booleans
 * lowercased and counts formatted with CRunner.cul.
 */
using System;
using System.Collections.Generic;
using Dbasic.Controls;
using Dbasic.Other;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
    public class CHashtable : CControls
    {
        public CHashtable(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// Each branch must return a Place just past the words it consumed, because reading
        /// continues from there; an unknown member returns the place unchanged and with no value.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            CEnhancedHashtable ht = (CEnhancedHashtable)((WrapControl)CRunner.htControls[name]).control;
            place.WordI++;
            string propOrFunc = CRunner.nextWord(true, ref place).Value;
            // In an assignment one more word is stepped over before the arguments are read.
            if (assign)
                place.WordI++;
            switch (propOrFunc)
            {
                case "add":
                    // The argument list must start at "(". RunCode starts on that word and returns
                    // the place where the key expression ended, so the WordI++ after each argument
                    // steps over the word that separates or closes it.
                    if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                        CRunner.ThrowError("Missing \"(\".", place.LineI);
                    RunReturn r = CRunner.RunCode(place, true, true, ref locals);
                    place = r.place;
                    place.WordI++;
                    string key = r.vString;
                    r = CRunner.RunCode(place, true, true, ref locals);
                    place = r.place;
                    place.WordI++;
                    ht.Add(key, r.vString);
                    return new MethodReturn(place);
                case "addorupdate":
                    if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                        CRunner.ThrowError("Missing \"(\".", place.LineI);
                    r = CRunner.RunCode(place, true, true, ref locals);
                    place = r.place;
                    place.WordI++;
                    string key2 = r.vString;
                    r = CRunner.RunCode(place, true, true, ref locals);
                    place = r.place;
                    place.WordI++;
                    ht.AddOrUpdate(key2, r.vString);
                    return new MethodReturn(place);
                case "count":
                    // Count takes no arguments, so the place is returned as is.
                    return new MethodReturn(place, ht.Count.ToString(CRunner.cul), 0);
                case "remove":
                    // Only outside an assignment is a word stepped over before the key.
                    if (!assign)
                        place.WordI++;
                    r = CRunner.RunCode(place, true, true, ref locals);
                    place = r.place;
                    place.WordI++;
                    // The boolean result is lowercased, so True becomes "true".
                    return new MethodReturn(place, ht.Remove(r.vString).ToString(CRunner.cul).ToLower(CRunner.cul), 0);
                case "contains":
                    place.WordI++;
                    r = CRunner.RunCode(place, true, true, ref locals);
                    place = r.place;
                    place.WordI++;
                    return new MethodReturn(place, ht.Contains(r.vString).ToString(CRunner.cul).ToLower(CRunner.cul), 0);
                case "clear":
                    ht.Clear();
                    return new MethodReturn(place);
                case "item":
                    place.WordI++;
                    r = CRunner.RunCode(place, true, true, ref locals);
                    place = r.place;
                    string key3 = r.vString;
                    place.WordI++;
                    return new MethodReturn(place, ht.Item(key3), 0);
                case "getkey":
                    place.WordI++;
                    // The argument is numeric and the cast truncates toward zero, so 2.9 selects
                    // position 2.
                    r = CRunner.RunCode(place, false, true, ref locals);
                    place = r.place;
                    place.WordI++;
                    return new MethodReturn(place, ht.GetKey((int)r.vDouble), 0);
                case "getvalue":
                    place.WordI++;
                    r = CRunner.RunCode(place, false, true, ref locals);
                    place = r.place;
                    place.WordI++;
                    return new MethodReturn(place, ht.GetValue((int)r.vDouble), 0);
            }
            return new MethodReturn(place);
        }

        public override void AddRunTimeEvent(object sender, string name)
        {
            // Hashtables have no events, so any request to wire one is ignored.
            return;
        }

        public MethodReturn addHashtable(Place place, ref Locals locals)
        {
            place.WordI++;
            RunReturn r = CRunner.RunCode(place, true, true, ref locals);
            place = r.place;
            // Lowercased so the key matches the form ShortAdd stores.
            string name = r.vString.ToLower(CRunner.cul);
            place.WordI++;
            CEnhancedHashtable ht = new CEnhancedHashtable(name);
            CRunner.htControls.Add(name, new WrapControl(ht, this));
            return new MethodReturn(place);
        }

        public override void ShortAdd(string s)
        {
            int left;
            int top;
            int width;
            int height;
            string formName;
            string controlName;
            // Only the control name from the designer text is used; the form name and geometry are
            // read and then ignored.
            CBuildDesigner.ArrayListGetProperties(s, out formName, out controlName, out left, out top, out width, out height);
            CEnhancedHashtable ht = new CEnhancedHashtable(controlName.ToLower(CRunner.cul));
            CRunner.htControls.Add(controlName.ToLower(CRunner.cul), new WrapControl(ht, this));
        }
    }
}
