/*
 * Assigns to a plain variable, to an array element with up to three indices, or to a whole array.
 * Method reads the target name, any indices and the "=" sign, then evaluates the right side with
 * the string or numeric flag that fits the target. AssignFromRunCode is a static helper that
 * writes one expression into a RegularVariable. HandleArrayKeyword builds a one- or
 * two-dimensional Array from a parenthesised literal list: it first counts the elements, then
 * rewinds and evaluates them.
 */
using System;


namespace Dbasic.KeyWords
{
    public class CkwLet:CkeyWords
    {
        public CkwLet(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            Word w;
            // The KeyWord bits of the name are kept so that the Global flag can later choose the
            // globals table.
            w = CRunner.nextWord(true, ref place);
            String varname = w.Value;
            int keyword = w.KeyWord;
            int arrayDamiision = 0;
            int dime1 = 0, dime2=0, dime3=0;
            
            w=CRunner.nextWord(true, ref place);

            if (w.Value == "(")
            {
                if (CRunner.nextWord(false, ref place).Value == ")")
                {
                    //reDim Array
                    place.WordI+=2;
                    // The step above passed ")" and "=". Keyword 131 on the next word marks a
                    // literal list, which is built with the element type of the existing array.
                    if (CRunner.nextWord(false, ref place).KeyWord == 131)
                    {//dim x() per arrayOfOtherKind
                        CRunner.globals.Arrays[varname].SetAll(
                            HandleArrayKeyword(ref place, ref locals,CRunner.globals.Arrays[varname].GetAll().GetType().GetElementType()));
                    }
                    else//reDim x()
                    {
                        // Otherwise the right side is evaluated and its object result,
                        // CRunner.returnObject, is cast to Array. A non-array result makes the
                        // cast throw.
                        RunReturn rrAll = CRunner.RunCode(place, true, true, ref locals);
                        place = rrAll.place;
                        CRunner.globals.Arrays[varname].SetAll((Array)(CRunner.returnObject));
                    }  
                    return new MethodReturn(place);
                }
                // Up to three comma-separated indices are read. Each is truncated by the int cast,
                // so 2.9 addresses index 2.
                arrayDamiision++;
                //read number 1
                RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
                place = rr.place;
                dime1 = (int)rr.vDouble;
                // The consumed word is "," when more indices follow and ")" otherwise. For x(1,2),
                // the second read consumes ")" and arrayDamiision stops at 2.
                if (CRunner.nextWord(true, ref place).Value == ",")
                {
                    arrayDamiision++;
                     rr = CRunner.RunCode(place, false, true, ref locals);
                    place = rr.place;
                    dime2 = (int)rr.vDouble;
                    if (CRunner.nextWord(true, ref place).Value == ",")
                    {
                        arrayDamiision++;
                         rr = CRunner.RunCode(place, false, true, ref locals);
                        place = rr.place;
                        dime3 = (int)rr.vDouble;
                        // After a third index, no comma check has consumed the closing
                        // parenthesis, so it is passed by hand before "=" is read.
                        place.WordI++;//")" is allready read after ","
                    }
                }                
                w = CRunner.nextWord(true, ref place);
            }
            
            // Both the plain form and the indexed form must reach "=" at this point.
            if (w.Value != "=")
            {
                CRunner.ThrowError("Syntax error.",place.LineI);
            }
            if(arrayDamiision>0)
            {
                // Indexed targets are always looked up in the globals' array table, whatever the
                // Global bit of the name.
                ArrayVariable av = CRunner.globals.Arrays[varname];
                int[] indices = null;
                switch (arrayDamiision)
                {
                    case 1:
                        indices = new int[] { dime1 };
                        break;
                    case 2:
                        indices = new int[] { dime1, dime2 };
                        break;
                    case 3:
                        indices = new int[] { dime1, dime2, dime3 };
                        break;
                }
                if (av.IsString)
                {
                    RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
                    av.FromString(rr.vString, indices);
                    place = rr.place;
                }
                else
                {
                    RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
                    av.FromNumber(rr.vDouble, indices);
                    place = rr.place;
                }
                return new MethodReturn(place);
            }
            //get variable
            Locals l;
            // The Global bit selects the globals table; otherwise the caller's locals receive the
            // value.
            if ((keyword & Dbasic.Other.CConstants.Global) == Dbasic.Other.CConstants.Global)
                l = CRunner.globals;
            else
                l = locals;

            RegularVariable rv;
            // A name seen for the first time becomes an empty RegularString, so its right side is
            // evaluated with the string flag. For example, a new x = 1 + 2 is evaluated as a
            // string expression.
            if (!l.Reg.TryGetValue(varname, out rv))
            {
                rv = new RegularString("");
                l.Reg.Add(varname, rv);
            }
            AssignFromRunCode(CRunner, rv, ref place, locals);
            return new MethodReturn(place);
        }
        public static void AssignFromRunCode(CRunner CRunner,RegularVariable rv, ref Place place, Locals locals)
        {
            AssignFromRunCode(CRunner, rv, ref place, locals,false);
        }
        /// <summary>
        /// Evaluates the expression at place into rv, using the string flag for String and Boolean
        /// targets, and moves place to where the expression ended.
        /// </summary>
        public static void AssignFromRunCode(CRunner CRunner,RegularVariable rv, ref Place place, Locals locals,bool checkForEndOfLine)
        {
            RunReturn rr;
            if (rv.VariableType == typeof(String) || rv.VariableType == typeof(Boolean))
            {
                // When checkForEndOfLine is set, an expression is read only if at least one word
                // follows place on the line. Otherwise a String gets "" and a Boolean gets
                // "false".
                if (!checkForEndOfLine || place.WordI < CRunner.lines[place.LineI].words.Count - 1)
                {
                    rr = CRunner.RunCode(place, true, true, ref locals);
                    rv.FromString(rr.vString);
                }
                else
                {
                    rr = new RunReturn();
                    if (rv.VariableType == typeof(String))
                        rv.FromString("");
                    else//bool
                        rv.FromString("false");//bool
                }
            }
            else
            {
                // A numeric target with no following word is given the vDouble of a fresh
                // RunReturn.
                if (!checkForEndOfLine || place.WordI < CRunner.lines[place.LineI].words.Count - 1)
                    rr = CRunner.RunCode(place, false, true, ref locals);
                else
                    rr = new RunReturn();
                
                rv.FromNumber(rr.vDouble);
            }
            place = rr.place;
        }
        /// <summary>
        /// The two increments pass the array keyword and land on the opening parenthesis. Its
        /// position is saved so that the list can be scanned twice.
        /// </summary>
        public Array HandleArrayKeyword(ref Place place, ref Locals locals,Type arrayType)
        {
            place.WordI += 1;
            place.WordI += 1;
            RunReturn rr;
            Place begginingOfArray=place;
            if (CRunner.nextWord(false, ref place).Value == "(")//2 or more dimension
            {
                //check the x and y values or quantity or parmitors
                int parmitor1=1;
                int parmitor2=1;
                int paranteziOpen=1;
                Boolean inFirstGroup=true;
                String w;
                // A comma at depth 1 separates rows, and a comma at depth 2 inside the first row
                // separates columns. For ((1,2,3),(4,5,6)), parmitor2 ends at 2 and parmitor1 at
                // 3.
                while (paranteziOpen > 0)
                {
                    w=CRunner.nextWord(true, ref place).Value;
                    if (w == "(")
                        paranteziOpen++;
                    else if (w == ")") 
                        paranteziOpen--;
                    if (w == ",")
                    {
                        if (paranteziOpen == 1)
                        {
                            parmitor2++;
                            inFirstGroup = false;
                        }
                        else if (inFirstGroup && paranteziOpen ==2)
                            parmitor1++;
                    }
                }
                place = begginingOfArray;
                // Rows form the first dimension, and every row is read with the column count of
                // the first row.
                Array rArray = Array.CreateInstance(arrayType, new int[2] { parmitor2, parmitor1 });
                //Fill the Array
                int[] ind=new int[2];
                // Stepping back one word lets each += 2 below land on the next row's "(". For
                // later rows, it moves from the previous ")" past the comma.
                place.WordI--;
                for (int x = 0; x < parmitor2; x++)
                {
                    ind[0] = x;
                    place.WordI += 2; //ignore first ( and fist ,
                    for (int y = 0; y < parmitor1; y++)
                    {
                        ind[1] = y;
                        // String, char and bool elements use the string flag and
                        // Convert.ChangeType, so a char element must be one character long and a
                        // bool element must be "true" or "false" in any case.
                        if (arrayType == typeof(String)||arrayType==typeof(char) ||arrayType==typeof(bool))
                        {
                            rr = CRunner.RunCode(place, true, true, ref locals);
                            rArray.SetValue( Convert.ChangeType(rr.vString,arrayType,Dbasic.CRunner.cul), ind);
                        }
                        else
                        {
                            // Conversion from double to an integer type rounds ties to even, so
                            // 2.5 becomes 2.
                            rr = CRunner.RunCode(place, false, true, ref locals);
                            rArray.SetValue(Convert.ChangeType(rr.vDouble,arrayType,Dbasic.CRunner.cul), ind);
                        }
                        place = rr.place;
                        place.WordI += 1;
                    }
                }
                place.WordI += 1;//close parenties at last ,
                return rArray;
            }
            else//one dimension
            {

                int parmitor1 = 1;
                
                int paranteziOpen = 1;
                String w;
                // Only top-level commas are counted, so (Max(1,2),3) yields 2 elements.
                while (paranteziOpen > 0)
                {
                    w = CRunner.nextWord(true, ref place).Value;
                    if (w == "(")
                        paranteziOpen++;
                    else if (w == ")")
                        paranteziOpen--;
                    else if (w == "," && paranteziOpen == 1)
                        parmitor1++;
                }
                place = begginingOfArray;
                Array rArray = Array.CreateInstance(arrayType, new int[1] { parmitor1 });
                int ind = 0;
                // Each pass evaluates one element and then consumes the "," or ")" that follows
                // it. The loop ends with place on the closing ")".
                do
                {
                    if (arrayType == typeof(String) || arrayType == typeof(char) || arrayType == typeof(bool))
                    {
                        rr = CRunner.RunCode(place, true, true, ref locals);
                        rArray.SetValue(Convert.ChangeType(rr.vString,arrayType,Dbasic.CRunner.cul),ind);
                    }
                    else
                    {
                        rr = CRunner.RunCode(place, false, true, ref locals);
                        rArray.SetValue(Convert.ChangeType(rr.vDouble,arrayType,Dbasic.CRunner.cul), ind);
                    }
                    ind++;
                    place = rr.place;
                } while (CRunner.nextWord(true, ref place).Value != ")");

                return rArray;

            }
  
        }
    }
}
