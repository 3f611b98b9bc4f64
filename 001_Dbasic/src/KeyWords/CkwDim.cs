/*
 * Declares script variables, taking one name per pass until the line runs out of words. A name
 * followed by parentheses becomes an array with up to three evaluated sizes and an optional 'as'
 * element type, defaulting to String; arrays are stored in the runner's globals. Any other name
 * becomes a regular variable in the caller's locals, either typed through 'as' or defaulting to an
 * empty string. ParseType limits every type to the ten System types in validTypes, and
 * CreateRegularVariable supplies their empty, false or zero starting values.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Dbasic.KeyWords
{
    public class CkwDim : CkeyWords
    {
        public CkwDim(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// Only the first character is checked, so "a1" passes while "1a" and "" fail; later
        /// characters are not examined.
        /// </summary>
        public static bool ValidVariableName(string var)
        {
            if (var.Length > 0 && Char.IsLetter(var, 0))
            {
                return true;
            }
            return false;
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            while (CRunner.CheckNextWord(place))
            {
                Word w1 = CRunner.nextWord(true, ref place);
                string name = w1.Value;

                // The letter test runs on the name as UnfixModuleNames returns it, while the
                // variable is stored under the original name.
                if (!ValidVariableName(Dbasic.CRunner.UnfixModuleNames(name)))
                {
                    throw new Exception("Invalid variable name: " + name);
                }
                if (CRunner.CheckNextWord(place) && CRunner.nextWord(false, ref place).Value == "(")
                {
                    place.WordI++;
                    IList<int> indices = new List<int>(2);
                    RunReturn rr;
                    // At most three sizes are read, and the loop stops at the first word that is
                    // not a comma; Dim a(5, 3) gives sizes 5 and 3.
                    for (int i = 0; i < 3; i++)
                    {
                        rr = CRunner.RunCode(place, false, true, ref locals);
                        place = rr.place;
                        indices.Add((int)rr.vDouble);
                        if (CRunner.nextWord(true, ref place).Value != ",")
                        {
                            break;
                        }
                    }
                    // Without 'as', the array element type defaults to String.
                    if (CRunner.CheckNextWord(place) && CRunner.nextWord(true, ref place).Value == "as")
                    {
                        string typeString = CRunner.nextWord(true, ref place).Value;
                        AddArray(typeString, indices, name);
                        if (CRunner.CheckNextWord(place))
                        {
                            place.WordI++;
                        }
                    }
                    else
                    {
                        AddArray("String", indices, name);
                    }
                }
                else
                {
                    // Redeclaring a regular name that already exists in globals or locals throws;
                    // arrays are exempt and are refilled instead, as AddArray shows.
                    if (CRunner.globals.Reg.ContainsKey(name))
                    {
                        throw new Exception("Regular global variables cannot be redeclared.");
                    }
                    if (locals.Reg.ContainsKey(name))
                    {
                        throw new Exception("Regular variables cannot be redeclared.");
                    }
                    if (CRunner.CheckNextWord(place) && CRunner.nextWord(true, ref place).Value == "as")
                    {
                        string type = CRunner.nextWord(true, ref place).Value;
                        RegularVariable rv;
                        // ParseType throws on an unknown type before anything is stored, so a
                        // failed declaration leaves locals unchanged.
                        Type t = ParseType(type);
                        rv = CreateRegularVariable(t);
                        if (t == typeof(string))
                        {
                            rv = new RegularString("");
                        }
                        else if (t == typeof(bool))
                        {
                            rv = new RegularBool(false);
                        }
                        else
                        {
                            rv = new RegularNumber(0, t);
                        }
                        locals.Reg[name] = rv;
                        // Steps one word past the type when more words remain, so the next pass
                        // starts one word further along.
                        if (CRunner.CheckNextWord(place))
                        {
                            place.WordI++;
                        }
                    }
                    else
                    {
                        locals.Reg.Add(name, new RegularString(""));
                    }
                }
            }
            return new MethodReturn(place);
        }

        /// <summary>
        /// Builds an array of the parsed element type with one dimension per size and wraps it in
        /// the matching ArrayVariable. If globals.Arrays already holds the name, the existing
        /// variable receives the new contents through SetAll instead of being replaced, so any code
        /// still holding that object sees the new values.
        /// </summary>
        private void AddArray(string type, IList<int> indices, string name)
        {
            Type t = ParseType(type);
            int[] sizes = new int[indices.Count];
            indices.CopyTo(sizes, 0);

            // Array.CreateInstance throws on a negative size; a size of 5 gives indices 0 to 4.
            Array array = Array.CreateInstance(t, sizes);
            ArrayVariable av;
            if (t == typeof(string))
            {
                av = new ArrayString(array);
            }
            else if (t == typeof(bool))
            {
                av = new ArrayBool(array);
            }
            else
            {
                av = new ArrayNumber(array, t);
            }
            ArrayVariable existing;
            CRunner.globals.Arrays.TryGetValue(name, out existing);
            if (existing != null)
            {
                existing.SetAll(av.GetAll());
            }
            else
            {
                CRunner.globals.Arrays.Add(name, av);
            }
        }

        /// <summary>
        /// Used only as a set of allowed types; every value is null and only Contains is consulted.
        /// </summary>
        private static Hashtable validTypes = new Hashtable();

        #region  valid types

        static CkwDim()
        {
            validTypes.Add(typeof(string), null);
            validTypes.Add(typeof(double), null);
            validTypes.Add(typeof(int), null);
            validTypes.Add(typeof(short), null);
            validTypes.Add(typeof(byte), null);
            validTypes.Add(typeof(bool), null);
            validTypes.Add(typeof(long), null);
            validTypes.Add(typeof(float), null);
            validTypes.Add(typeof(char), null);
            validTypes.Add(typeof(decimal), null);
        }


        /// <summary>
        /// Maps "number" to double and "integer" to int32, then capitalises the first letter and
        /// lowercases the rest so the name can be found as System.&lt;Name&gt;. For example,
        /// "BOOLEAN" becomes System.Boolean. The two aliases are compared before case is
        /// normalised, so they only match when written in lowercase. A type that is not found, or
        /// not in validTypes, throws.
        /// </summary>
        public static Type ParseType(string type)
        {
            if (type == "number")
            {
                type = "double";
            }
            else if (type == "integer")
            {
                type = "int32";
            }

            type = type[0].ToString(CRunner.cul).ToUpper(CRunner.cul)
                 + type.Substring(1).ToLower(CRunner.cul);

            Type t = Type.GetType("System." + type);
            if (t == null || !validTypes.Contains(t))
            {
                throw new Exception("Unknown type: " + type);
            }
            return t;
        }

        /// <summary>
        /// Gives the starting value for a regular variable: an empty string for string, false for
        /// bool, and zero tagged with the requested type for every numeric or char type.
        /// </summary>
        public static RegularVariable CreateRegularVariable(Type type)
        {
            RegularVariable rv;
            if (type == typeof(string))
            {
                rv = new RegularString("");
            }
            else if (type == typeof(bool))
            {
                rv = new RegularBool(false);
            }
            else
            {
                rv = new RegularNumber(0, type);
            }
            return rv;
        }

        #endregion
        /// <summary>
        /// Reads a type word, steps past the next word when one remains, and returns the parsed
        /// System type.
        /// </summary>
        private Type GetVarType(ref Place place)
        {
            string type = CRunner.nextWord(true, ref place).Value;
            if (CRunner.CheckNextWord(place))
            {
                place.WordI++;
            }
            return ParseType(type);
        }
    }
}
