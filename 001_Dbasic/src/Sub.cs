using System;
using System.Collections.Generic;

namespace Dbasic
{
    /// <summary>
    /// A sub of the program: where it starts, its parameters and its return type. One object is
    /// shared by the page's and the runner's tables and filled by LinesWords.ParseSubLine.
    /// </summary>
    public class Sub
    {
        public string subName;
        public bool isPublic;
        public Place place;
        public List<bool> byrefs = new List<bool>();
        public List<string> varsNames = new List<string>();
        public List<string> varsNamesNotLowered = new List<string>();
        public List<Type> parametersTypes = new List<Type>();
        public Type returnType = typeof(string);

        public Sub(string subName)
        {
            this.subName = subName;
        }

        public static explicit operator Place(Sub sub)
        {
            return sub.place;
        }

        /// <summary>
        /// Makes the locals of an event sub: v[i] goes to the i-th parameter, typed as the
        /// parameter says, and the last value, the control's name, to "sender".
        /// </summary>
        public Dictionary<string, RegularVariable> createVarsForEvent(params string[] v)
        {
            Dictionary<string, RegularVariable> vars = new Dictionary<string, RegularVariable>();
            for (int i = 0; i < varsNames.Count && i < v.Length; i++)
            {
                RegularVariable rv = KeyWords.CkwDim.CreateRegularVariable(parametersTypes[i]);
                rv.FromString(v[i]);
                vars[varsNames[i]] = rv;
            }
            if (v.Length > 0)
                vars["sender"] = new RegularString(v[v.Length - 1]);
            return vars;
        }
    }
}
