using System.Collections.Generic;

namespace Dbasic
{
    /// <summary>
    /// One compiled line: its words, the page it came from, its number in the module, its index in
    /// the run's list of lines, the line the editor shows and its text. A struct, so that each line
    /// added to a list keeps its own words list.
    /// </summary>
    public struct Line
    {
        public List<Word> words;
        public CCodePage page;
        public int number;
        public int index;
        public int displayLine;
        public string text;
    }
}
