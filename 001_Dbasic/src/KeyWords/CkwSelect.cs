/*
 * Runs a select block using a jump table in CRunner.alGotoWords, found at the Level of the current
 * word. That entry holds the table size and is followed by pairs of case word and case Place; the
 * block's end Place comes after the pairs. The selector is evaluated once as a string. Each case's
 * comma-separated values are then compared with it as strings, and the first match runs its body
 * and jumps to the end.
 */
using System;

namespace Dbasic.KeyWords
{
    public class CkwSelect : CkeyWords
    {
        public CkwSelect(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            Int32 lvl = CRunner.GetWord(place.LineI, place.WordI).Level;
            Int32 sizeOfSelectWord = (Int32)CRunner.alGotoWords[lvl];
            String cont = "end select";

            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            String firstOne = rr.vString;
            Word.SugMila sugMila = rr.word.sugMila;

            // j advances twice per case, here and in the loop header, so that it steps over one
            // word/Place pair.
            for (int j = 1; j < sizeOfSelectWord; j++)
            {
                cont = (String)CRunner.alGotoWords[lvl + j];
                place = (Place)CRunner.alGotoWords[lvl + 1 + j];
                j++;
                if (cont == "end select")
                    break;
                Boolean found = false;
                while (true)
                {
                    rr = CRunner.RunCode(place, true,true, ref locals);
                    place = rr.place;
                    String secondOne = rr.vString;
                    // An else value matches unconditionally by copying the selector.
                    if (rr.word.Value == "else")
                    {
                        secondOne = firstOne;
                        place.WordI++;//else;
                    }
                    // Only a "0" against an empty Mishtane value is made equal here. "0" against
                    // "" from any other kind of word stays unequal.
                    if(firstOne=="0" || secondOne=="0")
                    {
                        if (firstOne == "" && sugMila == Word.SugMila.Mishtane || secondOne == "" && rr.word.sugMila == Word.SugMila.Mishtane)
                        {//if one variable doesn't exists and the other one is "" then they are equal
                            secondOne = firstOne;
                        }
                    }
                    if (firstOne == secondOne)
                    {
                        // A WordI of -1 starts the body at the first word of the next line. After
                        // the body runs, place jumps to the stored end, so later cases are
                        // skipped.
                        place.LineI++;//go next Line
                        place.WordI = -1;
                        rr = CRunner.RunCode(place, true,false, ref locals);
                        place = (Place)CRunner.alGotoWords[lvl + sizeOfSelectWord];
                        found = true;
                        break;
                    }
                    // More values on the same case line follow a comma. With none left, the next
                    // case pair is tried.
                    if (CRunner.CheckNextWord(place) && CRunner.nextWord(false, ref place).Value == ",")
                        place.WordI++;
                    else
                        break;
                }
                if (found)
                    break;
            }
            return new MethodReturn(place);
        }
    }
}
