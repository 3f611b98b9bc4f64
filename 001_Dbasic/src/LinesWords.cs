/*
 * Turns the text of the program's code pages into Line objects of classified Word tokens. FindSubs
 * registers each page's subs. BreakToLines splits the text at CR LF, BreakLine cuts each line at
 * the sepWord characters, decideWordType classifies and merges the tokens, and AddLine stores each
 * finished line while block keywords leave jump tables in CRunner.alGotoWords. FindGlobalVariables
 * then rewrites the page's Globals sub, and CheckImmediateValues later walks each page's stored
 * range of lines to flag assignments, immediate values, globals, arrays and struct fields and to
 * check variable use. The passes share instance fields such as currentPage, lastWord, sLoops and
 * alLevel, so their order matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Dbasic.Other;

namespace Dbasic {
    /// <summary>
    /// The inner BreakToLines locks the instance while it tokenizes, because its helpers keep their
    /// progress in these fields rather than in locals. The Form1 reference supplies the table of
    /// code pages, the editor TextBox used to place the caret on an error, and the IDE's line list.
    /// </summary>
    public class LinesWords {
        /// <summary>
        /// Stack of LevelPlace entries for the block keywords still open (keys of CRunner.htLoops).
        /// A closing keyword is checked against the entry on top and then pops it. The stack is
        /// replaced at the start of each inner BreakToLines call.
        /// </summary>
        private Stack sLoops = new Stack();
        /// <summary>
        /// One ArrayList per nesting depth, indexed by sLoops.Count - 1. Each holds alternating
        /// keyword strings and Place values for the middle and closing words of the block open at
        /// that depth, such as else, case or end if. A list is created the first time its depth is
        /// reached and cleared when a later block reuses that depth, so its contents only hold
        /// until that block closes.
        /// </summary>
        private ArrayList alLevel = new ArrayList();
        /// <summary>
        /// Group 1 captures an optional Private or Public modifier and group 2 the name, which may
        /// be empty since its class uses *. Case is ignored, and the leading \n ties every match to
        /// the start of a line.
        /// </summary>
        private readonly Regex rxSubs = new Regex(@"\n\s*(private|public)?\s*sub\s+([a-zA-Z0-9_]*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        public LinesWords(CRunner CRunner, Form1 form1) {
            this.CRunner = CRunner;
            this.form1 = form1;
        }

        /// <summary>
        /// Rebuilds currentPage.htSubs from scratch. Each match becomes a Sub whose name is lowered
        /// and passed through CRunner.FixModuleNames with the page's lowered name. A Sub is marked
        /// public only when the modifier reads public; private or no modifier leaves it false.
        /// Because Add is used, the same sub declared twice on a page throws. App_Start is refused
        /// on any page other than Form1.MainName.
        /// </summary>
        private void FindSubs(string str) {
            currentPage.htSubs.Clear();
            // we are looking for subs, not realy interesting in something like: 'abc sub a
            // or like whatever_sub
            MatchCollection matches = rxSubs.Matches('\n' + str, 0);
            bool isPublic;
            foreach (Match match in matches) {
                isPublic = false;
                if (match.Groups[1].Value.ToLower(CRunner.cul) == "public") {
                    isPublic = true;
                }
                if (currentPage.name != Form1.MainName && match.Groups[2].Value.ToLower(CRunner.cul) == "app_start") {
                    throw new Exception("Sub App_Start can only be declared inside the main module.");
                }
                Sub sub = new Sub(CRunner.FixModuleNames(match.Groups[2].ToString().ToLower(CRunner.cul), currentPage.nameToLower));
                sub.isPublic = isPublic;
                currentPage.htSubs.Add(sub.subName, sub);
            }
        }

        public readonly String sepLine = "\n";

        /// <summary>
        /// Static, so the caret offset of the last error stays readable after this instance is
        /// gone. The catch in the inner BreakToLines writes it together with the TextBox selection.
        /// </summary>
        public static int errorIndex = 0;

        /// <summary>
        /// The word most recently appended to the current line. decideWordType reads it to join
        /// tokens (a number and a decimal point, end plus a keyword, two comparison characters) and
        /// to judge whether two operators may follow each other. AddLine resets it for each new
        /// line.
        /// </summary>
        Word lastWord;
        /// <summary>
        /// Set when an If keyword is read and cleared by AddLine. If the line then ends in anything
        /// but then, AddLine treats the If as single-line and closes its block there.
        /// </summary>
        bool blnThen;
        /// <summary>
        /// Parenthesis depth within the current line. An opener gets KeyWord -depth before the
        /// increment and a closer -depth after the decrement, so a matching pair shares one
        /// KeyWord. AddLine throws if the depth is not zero when the line ends.
        /// </summary>
        int lineParentheses = 0;
        /// <summary>
        /// True only when the IDE overload of BreakToLines asks for it. It keeps variable spellings
        /// as typed, fills htStructsForIDE instead of htStructs, and makes the catch drop errors
        /// instead of rethrowing them.
        /// </summary>
        bool tdGUI;
        Form1 form1;
        CRunner CRunner;
        /// <summary>
        /// Set once any reserved word starting with add, other than addevent, is read.
        /// CheckImmediateValues then sends those calls to FixRuntimeAddControls and no longer
        /// requires Pakad names to be known controls or objects.
        /// </summary>
        bool dynamicControls;

        /// <summary>
        /// Every character here ends the pending token and is then itself offered to decideWordType
        /// as a one-character word. There, space and tab are dropped, the quote starts a comment,
        /// and operators, parentheses and commas are kept; BreakLine handles the colon before it
        /// gets that far.
        /// </summary>
        public static readonly string sepWord = "' ,\t:&*+-/^().=<>";

        /// <summary>
        /// The text with every line ending in CR plus LF, as on the device, whatever line ends it was
        /// given (a TextBox on Mono types LF alone; files may hold LF).
        /// </summary>
        public static string CrLf(string text) {
            // CR LF pairs are collapsed first so the second Replace cannot turn them into CR CR
            // LF. For example "a\r\nb\nc" becomes "a\nb\nc" and then "a\r\nb\r\nc". A lone CR is
            // left as it is.
            return text.Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        /// <summary>
        /// Single-character operators, classified as Peula; mod is tested separately by name. The
        /// period is among them, so decideWordType also uses it to join decimals and to mark member
        /// and module access.
        /// </summary>
        public const string OPERATORS = "&*+-/^().";
        /// <summary>
        /// Comparison characters. decideWordType joins two adjacent ones into forms such as &lt;=,
        /// &gt;= or &lt;&gt; and classifies the result as Klali.
        /// </summary>
        public const string CONDITIONS = "=<>";
        /// <summary>
        /// Length of the CR LF pair. The running character offset in BreakToLines and BreakLine
        /// adds it after each source line.
        /// </summary>
        const int eolSize = 2;

        /// <summary>
        /// Compared with the KeyWord a reserved word receives from CRunner.htKeyWords, so If,
        /// While, Until, For and Dim are recognized without comparing text.
        /// </summary>
        const int kwIf = 1;
        const int kwWhile = 3;
        const int kwUntil = 4;
        const int kwFor = 5;
        const int kwDim = 7;

        /// <summary>
        /// Records where an opening block keyword sits (line index and word index) together with
        /// its text. The text is the key used in CRunner.htLoops to find the closing keyword the
        /// block expects.
        /// </summary>
        public struct LevelPlace {
            public Place place;
            public string word;

            public LevelPlace(Place place, string word) {
                this.word = word;
                this.place = place;
            }
        }

        /// <summary>
        /// Flags kept in htGlobals: one of Public or Private, optionally combined with Array.
        /// Callers test them with &amp; masks, so the bits must stay distinct.
        /// </summary>
        [Flags]
        public enum VarStatus : int {
            Public = 1,
            Private = 2,
            Array = 4,
        }

        /// <summary>
        /// Copied from the debug argument. While it is true, CheckImmediateValues skips its checks
        /// for unused and unassigned variables.
        /// </summary>
        private bool myDebug;

        private bool SP;
        /// <summary>
        /// Builds currentPage.htGlobals from the page's Globals sub. decideWordType registers that
        /// sub in CRunner.htSubs while lines are broken, so this method only runs after every line
        /// of the page has been broken. It walks from the sub's stored line to the first end sub,
        /// turning each Dim, Public or Private line into a dim line and recording every declared
        /// name with its status. Type declarations become arrays with one extra dimension for their
        /// fields and leave a field-to-index map. Without a Globals sub, only args is declared, and
        /// only on the main page.
        /// </summary>
        void FindGlobalVariables(ref List<Line> lines, ref Line line) {
            Dictionary<string, Dictionary<string, int>> htStructs = new Dictionary<string, Dictionary<string, int>>();
            currentPage.htGlobals.Clear();
            // The main page always gets an args array. In a compiling run its name goes through
            // FixModuleNames like other variables; the IDE run stores the bare name, since it
            // keeps variable spellings unchanged.
            if (currentPage.nameToLower == Form1.MainName.ToLower(CRunner.cul)) {
                if (!tdGUI)
                    currentPage.htGlobals.Add(CRunner.FixModuleNames("args", Form1.MainName.ToLower(CRunner.cul)), VarStatus.Public | VarStatus.Array);
                else {
                    currentPage.htGlobals.Add("args", VarStatus.Public | VarStatus.Array);
                }
            }
            string nameOfGlobalSub = CRunner.FixModuleNames("globals", currentPage.nameToLower);
            if (!CRunner.htSubs.ContainsKey(nameOfGlobalSub))
                return;
            Place globalSubPlace = (Place) CRunner.htSubs[nameOfGlobalSub];
            for (int i = globalSubPlace.LineI; i < lines.Count; i++) {
                line = lines[i];
                Word firstWord = line.words[0];
                // The loop stops at the first end sub after the start, so declarations only count
                // inside Globals.
                if (firstWord.Value == "end sub")
                    break;
                if (firstWord.KeyWord == kwDim || firstWord.Value == "public" || firstWord.Value == "private") {
                    VarStatus status = VarStatus.Private;
                    if (firstWord.Value == "public") {
                        status = VarStatus.Public;
                    }
                    else {
                        status = VarStatus.Private;
                    }
                    // Public and Private lines are rewritten as a Dim reserved word so later
                    // passes handle all three alike. The status chosen above is all that remains
                    // of the modifier.
                    firstWord.Value = "dim";
                    firstWord.KeyWord = kwDim;
                    firstWord.sugMila = Word.SugMila.Shmura;
                    line.words[0] = firstWord;
                    // Walks the words looking for the start of each declaration: the first word
                    // after dim, or any word after a comma whose KeyWord is 0. Commas receive
                    // KeyWord -depth when read, so 0 means the comma is outside all parentheses,
                    // and array bounds such as (3, 4) are skipped. The loop stops one word early
                    // because it reads the word after the current one.
                    for (int j = 0; j < line.words.Count - 1; j++) {
                        Word current = line.words[j];
                        if (j == 0 || (current.Value == CConstants.Comma && current.KeyWord == 0)) {
                            Word next = line.words[j + 1];
                            // A Type declaration lists field names in parentheses after type and
                            // is followed by the variable's name.
                            if (next.Value == "type") {
                                var keys = new Dictionary<string, int>(4);
                                int fieldCount = 0;
                                j += 1;
                                int startOfParenthesis = j;
                                // Steps two words at a time from type, taking every second word as
                                // a field name and giving it the next index. With type (a, b) the
                                // map becomes a=0, b=1, and fieldCount ends at 2.
                                while (line.words[j + 1].Value != ")") {
                                    j += 2;
                                    keys.Add(line.words[j].Value, fieldCount++);
                                }
                                // Removes "type" together with the whole parenthesized field list:
                                // the fields need fieldCount*2 words for the names and separators
                                // plus two more for "type" and "(". With fields a and b, 6 words
                                // are removed.
                                line.words.RemoveRange(startOfParenthesis, (fieldCount + 1) * 2);
                                // Moves j back onto the variable name, which now stands where type
                                // stood. j was on the last field, (fieldCount+1)*2 - 2 words after
                                // type. With fields a and b, j drops by 4, from type's index plus
                                // 4 back to type's index.
                                j -= ((fieldCount + 1) * 2) - 2;
                                next = line.words[j];
                                string varName = next.Value;
                                // An array of structs: the name is followed by its bounds. The
                                // matching closer (the same parenthesis KeyWord as the opener) is
                                // replaced by a comma, and fieldCount and a new closer are
                                // appended. With two fields, pt(10) becomes pt(10, 2).
                                if (j < line.words.Count - 1 && line.words[j + 1].Value == CConstants.ParOpener) {
                                    int parK = line.words[j + 1].KeyWord;
                                    Word tpar;
                                    do {
                                        tpar = line.words[++j];
                                        // this is to skip 2d/3d/etc arrays
                                    } while (!(tpar.Value == CConstants.ParCloser && tpar.KeyWord == parK));
                                    line.words[j++] = new Word(Word.SugMila.Klali, CConstants.Comma, 0, -1);
                                    line.words.Insert(j++, new Word(Word.SugMila.Mispar, fieldCount.ToString(CRunner.cul), 0, 0));
                                    line.words.Insert(j, new Word(Word.SugMila.Peula, ")", 0, 0));
                                }
                                else {
                                    // A single struct becomes a one-dimensional array sized by its
                                    // field count, so pt with two fields becomes pt(2).
                                    line.words.Insert(++j, new Word(Word.SugMila.Peula, CConstants.ParOpener, 0, 0));
                                    line.words.Insert(++j, new Word(Word.SugMila.Mispar, fieldCount.ToString(CRunner.cul), 0, 0));
                                    line.words.Insert(++j, new Word(Word.SugMila.Peula, CConstants.ParCloser, 0, 0));
                                }
                                // A second struct with the same name makes this Add throw.
                                // htGlobals.Add does the same for any repeated global name.
                                htStructs.Add(varName, keys);

                                currentPage.htGlobals.Add(varName, VarStatus.Array | status);
                            }
                            else if (j < line.words.Count - 3 && line.words[j + 2].Value == CConstants.ParOpener) {
                                // array variable
                                currentPage.htGlobals.Add(next.Value, VarStatus.Array | status);
                            }
                            else {
                                currentPage.htGlobals.Add(next.Value, status);
                            }
                        }
                    }
                }
                else if (line.words.Count > 1 && (line.words[0].sugMila == Word.SugMila.Mishtane || line.words[1].Value == "=")) {
                    string name = line.words[0].Value;
                    if (!currentPage.htGlobals.ContainsKey(name)) {
                        currentPage.htGlobals.Add(name, VarStatus.Private);
                    }
                }
            }
            // The compiling run keeps the name-to-index maps for CheckImmediateValues. The IDE run
            // instead stores a list of SProperties built from the field names, keyed by the
            // lowered struct name.
            if (!tdGUI) {
                currentPage.htStructs = htStructs;
            }
            if (tdGUI) {
                currentPage.htStructsForIDE.Clear();
                foreach (KeyValuePair<string, Dictionary<string, int>> item in htStructs) {
                    List<SProperties> members = new List<SProperties>();
                    foreach (string member in item.Value.Keys) {
                        members.Add(new SProperties(member, member));
                    }
                    currentPage.htStructsForIDE.Add(item.Key.ToLower(CRunner.cul), members);
                }
            }
        }

        /// <summary>
        /// Reads a sub declaration line (sub, name, optional parameter list, optional As and return
        /// type) into the given Sub. For each parameter it appends, in order: the ByRef flag (ByVal
        /// or no modifier gives false), the lowered name, the unlowered name if asked, and the type
        /// from KeyWords.CkwDim.ParseType, defaulting to string. Example: sub f(byref a, b as t) as
        /// r yields byrefs [true, false], names [a, b], types [string, ParseType(t)] and returnType
        /// ParseType(r). Each parameter must be followed by a comma or a closer, and any words
        /// after the list must be As and a type; otherwise it throws.
        /// </summary>
        public static void ParseSubLine(Line line, Sub sub, CCodePage currentPage, bool addNotLoweredParams) {
            int i = 2; // 1 is name of Sub, 2 is '('
            if (line.words.Count > 2 && line.words[2].Value == "(") {
                i++;
                Word par = line.words[i];
                // An empty list, sub f(), moves i onto the word after the closer.
                if (par.Value == ")") {
                    i++;
                }
                else {
                    Word sep;
                    do {
                        bool byref = false;
                        if (par.Value.ToLower(CRunner.cul) == "byref") {
                            byref = true;
                            par = line.words[++i];
                        }
                        else if (par.Value.ToLower(CRunner.cul) == "byval") {
                            byref = false;
                            par = line.words[++i];
                        }
                        // With a null page, the check against globals is skipped.
                        if (currentPage != null && currentPage.htGlobals.ContainsKey(par.Value)) {
                            throw new Exception("Parameter name cannot hide global variable name.");
                        }
                        Type parameterType = typeof(string);
                        sub.byrefs.Add(byref);
                        sub.varsNames.Add(par.Value.ToLower(CRunner.cul));
                        if (addNotLoweredParams)
                            sub.varsNamesNotLowered.Add(par.Value);
                        if (line.words[i + 1].Value.ToLower(CRunner.cul) == "as") {
                            i += 2;
                            par = line.words[i];
                            parameterType = KeyWords.CkwDim.ParseType(par.Value.ToLower(CRunner.cul));
                        }
                        sep = line.words[++i];
                        if (sep.Value == CConstants.Comma) {
                            par = line.words[++i];
                        }
                        else if (sep.Value != ")"){
                            throw new Exception("Syntax error.");
                        }
                        sub.parametersTypes.Add(parameterType);
                    } while (sep.Value != ")");
                    // Steps past the closing parenthesis so i points at a possible As.
                    i++;
                }
            }
            Type returnType = typeof(string);
            // Words left after the list must be As followed by a type. A sub without parentheses
            // reaches here with i still 2, so sub f as t also parses.
            if (line.words.Count > i) {
                if (line.words[i].Value.ToLower(CRunner.cul) != "as") {
                    throw new Exception("Syntax error");
                }
                returnType = KeyWords.CkwDim.ParseType(line.words[i + 1].Value.ToLower(CRunner.cul));
            }
            sub.returnType = returnType;
        }

        private CCodePage currentPage;

        /// <summary>
        /// Compiles every page into CRunner.lines in three loops over codePages. The first finds
        /// the subs of all pages, so calls to any page's subs are recognized while tokenizing. The
        /// second breaks each page into lines and keeps where its lines start and end. The third
        /// runs CheckImmediateValues over each page's range. In the first two loops the main page's
        /// text has Form1.includedText appended.
        /// </summary>
        public void BreakToLines(Hashtable codePages, bool SP, bool Tzor) {
            this.SP = SP;
            this.tdGUI = false;
            // One Line value is carried across pages; its words, display line and page are reset
            // for each page below.
            Line line = new Line();
            // An empty entry sits at index 0, so the first real line is stored at index 1.
            // line.number is set to the list's count so it equals the index AddLine will give the
            // line.
            CRunner.lines.Add(new Line());
            dynamicControls = false;
            // for finding Subs
            foreach (DictionaryEntry entry in codePages) {
                CCodePage page = (CCodePage)entry.Value;
                currentPage = page;
                string s = page.Text;
                if (page.name == Form1.MainName) {
                    s += Form1.includedText;
                }
                if (s == "") continue;
                FindSubs(s);
            }
            // breaking to lines for syntax checking
            int[] startAndEndLinesRoundOne = new int[codePages.Count * 2];
            int k = 0;
            foreach (DictionaryEntry entry in codePages) {
                CCodePage page = (CCodePage)entry.Value;
                String s = page.Text;
                if (page.name == Form1.MainName) {
                    s += Form1.includedText;
                }
                if (s == "")
                    continue;
                currentPage = page;
                line.words = new List<Word>();
                line.displayLine = 0;
                line.page = page;
                line.number = CRunner.lines.Count;
                startAndEndLinesRoundOne[k++] = CRunner.lines.Count;
                BreakToLines(s, false, Tzor, CRunner.lines, line, 0, 0, true);
                startAndEndLinesRoundOne[k++] = CRunner.lines.Count;
            }
            // execut immediate vals
            k = 0;
            foreach (DictionaryEntry entry in codePages) {
                CCodePage page = (CCodePage)entry.Value;
                String s = page.Text;
                if (s == "")
                    continue;
                currentPage = page;
                // firstRound false, with empty text, makes the inner method skip tokenizing and
                // only check the lines between the two stored indexes.
                BreakToLines("", false, Tzor, CRunner.lines, line, startAndEndLinesRoundOne[k++],
                    startAndEndLinesRoundOne[k++], false);
            }
        }

        /// <summary>
        /// IDE overload: tokenizes one page into form1.lines with the first-round steps only (subs,
        /// lines, globals) and never runs CheckImmediateValues. Errors are dropped by the inner
        /// catch when tdGUI is true and rethrown otherwise.
        /// </summary>
        public void BreakToLines(string s, bool debug, bool tdGUI, CCodePage page) {
            this.currentPage = page;
            List<Line> lines = form1.lines;
            this.tdGUI = tdGUI;
            this.SP = false;
            FindSubs(s);
            Line line = new Line();
            line.number = 1;
            line.words = new List<Word>();
            line.displayLine = 0;
            line.page = null;
            lines.Add(new Line());
            BreakToLines(s, debug, false, lines, line, 0, 0, true);
        }

        void BreakToLines(string s, bool debug, bool Tzor, List<Line> lines, Line line,
            int firstLine, int lastLine,
            bool firstRound) {
            // The helpers keep their progress in fields, so the instance stays locked for the
            // whole run. The closing CR LF added to the text makes the last line end like the
            // others.
            lock (this) {
                lineParentheses = 0;
                myDebug = debug;
                sLoops = new Stack();
                s = s + "\r\n";

                int displayLine = line.displayLine;
                int index = 0;
                this.lastWord = new Word();
                Word word = new Word();
                blnThen = false;
                // The text must already use CR LF (see CrLf). Splitting on both characters leaves
                // an empty entry inside each pair, so real lines sit at even indexes and the loop
                // steps by 2. For "a\r\nb" the array is a, "", b, "", "", and lines a, b and a
                // final empty one are read.
                string[] strLines = s.Split("\r\n".ToCharArray());

                try {
                    if (firstRound) {
                        string strLine = "";
                        for (int i = 0; i <= strLines.Length - 1; i += 2) {
                            strLine = strLines[i];
                            // index is the offset just past this line's CR LF, counted before the
                            // line is broken; line.index keeps it so an error can place the caret.
                            index += strLine.Length + eolSize;
                            line.index = index;
                            line.text = strLine;
                            displayLine++;
                            line.displayLine = displayLine;
                            BreakLine(ref line, ref lines, strLine, ref word, ref i, strLines,
                                ref displayLine, ref index);
                        }
                        // Runs after all lines are broken, because the Globals sub's place comes
                        // from CRunner.htSubs, which decideWordType fills as it reads sub names.
                        FindGlobalVariables(ref lines, ref line);
                    }
                    else if (!tdGUI) {
                        // The checking pass runs only in compiling runs. It reuses the lines
                        // already stored and reads only the range from firstLine up to lastLine.
                        CheckImmediateValues(ref lines, ref line, Tzor,
                            firstLine, lastLine, debug);
                    }
                }
                catch (Exception err) {
                    // In a compiling run the editor switches to the failing page, and the error is
                    // rethrown with its message, the display line and the line's text with tabs
                    // removed. In an IDE run the exception is dropped, and the lines built so far
                    // stay in the list.
                    if (!tdGUI) {
                        form1.SwitchTab(line.page);
                        // line.index counts the line's own CRLF, so subtracting eolSize places the
                        // caret at the end of that source line; Form1 puts it there again after the
                        // message.
                        form1.textBox1.SelectionStart = errorIndex = line.index - eolSize;
                        form1.textBox1.ScrollToCaret();
                        throw new Exception("Error compiling program." + "\r\n" +
                                            "Error description: " + err.Message + "\r\n" +
                                            "Occurred on line: " + line.displayLine.ToString(CRunner.cul) + '\r'
                                            + '\n' + line.text.Replace("\t", ""));
                    }
                }
            }
        }

        /// <summary>
        /// Stores the finished line if it has any words, then starts a new one with fresh words, a
        /// new lastWord and the next number. A line left with unbalanced parentheses throws before
        /// it is stored.
        /// </summary>
        void AddLine(ref Line line, ref List<Line> lines, string strLine) {
            if (line.words.Count > 0) {
                if (blnThen && line.words[line.words.Count - 1].Value != "then") {
                    // a single-line If is closed at the end of its line
                    ArrayList al = (ArrayList)alLevel[sLoops.Count - 1];
                    Word first = line.words[0];
                    first.Level = CRunner.alGotoWords.Count;
                    line.words[0] = first;
                    CRunner.alGotoWords.Add(al.Count);
                    for (int i = 0; i < al.Count; i += 2) {
                        CRunner.alGotoWords.Add(al[i]);
                        CRunner.alGotoWords.Add(al[i + 1]);
                    }
                    sLoops.Pop();
                    // An empty Klali word goes in at index 1; CheckImmediateValues later stores
                    // the positions of then and else in it.
                    line.words.Insert(1, new Word(Word.SugMila.Klali, "", 0));
                }
                blnThen = false;
                if (lineParentheses != 0) {
                    throw new Exception("Invalid number of parentheses.");
                }
                lines.Add(line);
                line.words = new List<Word>();
                lastWord = new Word();
                line.number++;
                lineParentheses = 0;
            }
        }

        /// <summary>
        /// Rewrites an add... call by putting the _FixRuntimeControlNames keyword and &amp; in
        /// front of its first argument. When the control class's namePlaceInAddKW is not 1, the
        /// pair also goes in front of the second argument. The class is looked up by the keyword
        /// without its leading add. For addx(n, m) with namePlaceInAddKW 2, the words become addx (
        /// F &amp; n , F &amp; m ), where F is the inserted keyword word.
        /// </summary>
        void FixRuntimeAddControls(ref Line line, int wordNum) {
            Word word = line.words[wordNum];
            Word fixRuntime = new Word(Word.SugMila.Shmura, "", 0, this.CRunner.htKeyWords["_FixRuntimeControlNames"]);
            Word ampersand = new Word(Word.SugMila.Peula, "&", 0, 0);
            // The pair goes two words after the keyword, just past the word that follows it.
            line.words.Insert(wordNum + 2, fixRuntime);
            line.words.Insert(wordNum + 3, ampersand);
            Word next = line.words[wordNum + 4];
            // When the first argument is a single word followed by a comma, it is flagged
            // Immediate.
            if (line.words[wordNum + 5].Value == CConstants.Comma) {
                next.KeyWord = next.KeyWord | Dbasic.Other.CConstants.Immediate;
                line.words[wordNum + 4] = next;
            }
            string controlName = word.Value.Remove(0, 3);
            if (InternalControls.controlClasses[controlName].namePlaceInAddKW != 1) {
                // The scan starts past the word after the keyword, so depth 0 here means directly
                // inside the call.
                wordNum++;
                int depth = 0;
                // depth counts the open parentheses so that only a comma at depth 0 counts as
                // the end of the argument.
                do {
                    wordNum++;
                    next = line.words[wordNum];
                    if (next.Value == CConstants.ParOpener) {
                        depth++;
                    }
                    else if (next.Value == CConstants.ParCloser) {
                        depth--;
                    }
                } while (!(next.Value == CConstants.Comma && depth == 0));
                line.words.Insert(wordNum + 1, fixRuntime);
                line.words.Insert(wordNum + 2, ampersand);
            }
        }

        // this checks -1, 1, "str" (normally that would be done at RUN time)
        // and puts the KeyWords.Ink
        void CheckImmediateValues(ref List<Line> lines, ref Line line,
            bool Tzor, int firstLine, int lastLine, bool debug) {
            // to look for variables that are never used
            Hashtable alVars = new Hashtable(16);
            // Second pass over one page's lines, from firstLine up to lastLine. For each line it
            // checks the first word, tracks which sub it is in, and rewrites words: assignment
            // targets get Assign, standalone values get Immediate, globals get Global and Array,
            // module-qualified and struct accesses become single words, control calls get a
            // page-qualified name, and condition parentheses are marked. alVars maps each local of
            // the current sub to 1 while it has only been assigned and to 0 once read, declared or
            // passed; a 1 left at end sub is reported as never used.
            int lastSubLevel = 0;
            string lastSubName = "";
            Stack conditionParentheses = null;
            for (int lineI = firstLine; lineI < lastLine; lineI++) {
                line = lines[lineI];
                Word word = new Word();
                Word wordLast = new Word("", 0);
                word = line.words[0];
                Word placeholder;
                // A line may only start with a variable, reserved word, Pakad, sub call, module
                // name or label, or with one of the listed middle or closing keywords.
                if (word.sugMila != Word.SugMila.Mishtane
				    && word.sugMila != Word.SugMila.Shmura && word.sugMila != Word.SugMila.Pakad
				    && word.sugMila != Word.SugMila.SubCall && word.sugMila != Word.SugMila.Module)
				{
					if (word.sugMila != Word.SugMila.Tavit && word.Value != "next" & word.Value != "end sub" & word.Value != "else" & word.Value != "case" & word.Value != "else if" & word.Value != "end if" & word.Value != "loop" & word.Value != "end select") {
						throw new Exception("Illegal first word in line.");
					}
				}
                // end sub is valid only at sub level 1. The never-used check is skipped in debug,
                // when Form1.blnCheckUnassigned is false, and for the Globals sub, whose
                // assignments declare globals.
                if (word.Value == "end sub") {
                    if (lastSubLevel != 1)
                        throw new Exception("Syntax error.");
                    lastSubLevel--;
                    if (!myDebug && Form1.blnCheckUnassigned && lastSubName != CRunner.FixModuleNames("globals",
                        currentPage.nameToLower) && alVars.Count > 0) {
                        foreach (DictionaryEntry entry in alVars) {
                            if ((int)entry.Value == 1) {
                                throw new Exception("Variable " +
                                CRunner.ReturnFullName((String)entry.Key) + " in sub " +
                                CRunner.ReturnFullName(lastSubName) + " is never used.");
                            }
                        }
                    }
                }
                // A sub line opens level 1, refuses nesting and starts a fresh alVars. Its
                // parameters are parsed into the page's Sub and entered with 0, so they count as
                // assigned and are never reported as unused.
                if (word.Value == "sub") {
                    if (lastSubLevel != 0)
                        throw new Exception("Syntax error.");
                    lastSubLevel++;
                    alVars.Clear();
                    Sub sub = currentPage.htSubs[line.words[1].Value];
                    ParseSubLine(line, sub, currentPage, false);
                    lastSubName = sub.subName;
                    foreach (string s in sub.varsNames) {
                        alVars.Add(s, 0);
                    }
                }
                else {
                    if (word.sugMila == Word.SugMila.Mishtane ||
                        word.sugMila == Word.SugMila.Pakad) {
                        // A variable or Pakad as the first word of a statement is the assignment
                        // target, so it is flagged Assign. A local not seen before gets 1 in
                        // alVars until something reads it.
                        line.words.RemoveAt(0);
                        word.KeyWord = word.KeyWord | Dbasic.Other.CConstants.Assign;
                        line.words.Insert(0, word);
                        if (word.sugMila == Word.SugMila.Mishtane) {
                            if (!currentPage.htGlobals.ContainsKey(word.Value) && !alVars.Contains(word.Value)) {
                                alVars.Add(word.Value, 1);
                                // we put one in order to flag it if it is never used
                                // until sub's end
                            }
                        }
                    }
                    bool isDim = false;
					// In a Dim of at least five words, a declaration without a type takes the
					// nearest type written to its right. The words are walked from the end, and
					// the last word and each word just left of a top-level comma end a
					// declaration. Example: dim a, b as t becomes dim a as t, b as t, because a is
					// not a TypeOf word while t was remembered. Inserting at i + 1 does not move
					// the words still to be visited.
					if (word.sugMila == Word.SugMila.Shmura && word.Value == "dim") {
						isDim = true; 
                        if (line.words.Count >= 5) {
							bool afterComma = true;
							Word typeWord = new Word();
                            for (int i = line.words.Count - 1; i >= 0 ; i--) {
								Word current = line.words[i];
								if (afterComma) {
									if (current.sugMila == Word.SugMila.TypeOf) {
										typeWord = current;
									} else {
										if (typeWord.sugMila == Word.SugMila.TypeOf) {
											line.words.Insert(i + 1, new Word(Word.SugMila.Klali, "as", 0, 0));
											line.words.Insert(i + 2, typeWord);
										}
									}
									afterComma = false;
								}
								if (current.sugMila == Word.SugMila.Klali && current.Value == CConstants.Comma && current.KeyWord == 0) {
									afterComma = true;
								}
							}
                        }
                    }
                    // Lines with a condition (If, While, Until, Loop, Else If) get a fresh stack
                    // for the indexes of their opening parentheses.
                    bool inCondition = false;
                    if (word.KeyWord == kwIf ||
                        word.KeyWord == kwWhile ||
                        word.KeyWord == kwUntil || word.Value == "loop" || word.Value == "else if") {
                        conditionParentheses = new Stack();
                        inCondition = true;
                    }
                    // Depth of ordinary parentheses up to the current word. Below, an unassigned
                    // local inside parentheses is let through when it is Immediate.
                    int parenthesisCounter = 0;
                    for (int wordI = 0; wordI < line.words.Count; wordI++) {
                        // activePage starts as the current page for each word and switches to
                        // another module's page for a module-qualified name, so the global and
                        // struct lookups below use that module's tables.
                        CCodePage activePage = this.currentPage;
                        word = line.words[wordI];
                        if (word.sugMila == Word.SugMila.Peula) {
                            if (word.Value == CConstants.ParOpener)
                                parenthesisCounter++;
                            else if (word.Value == CConstants.ParCloser)
                                parenthesisCounter--;
                        }
                        if (dynamicControls && word.sugMila == Word.SugMila.Shmura && word.Value.StartsWith("add") && word.Value != "addevent") {
                            FixRuntimeAddControls(ref line, wordI);
                        }
                        if (wordI == 0 && word.Value == "else" && line.words.Count > 1) {
                            throw new Exception("Syntax error. Statement should start in a new line.");
                        }
                        // Module.name arrives as three words (module, period, name), because
                        // decideWordType keeps the period after a code page's name. They are
                        // folded into one word holding FixModuleNames of the name for that page.
                        // It becomes a SubCall if the page has such a sub; a Mishtane, or a Pakad
                        // if another period follows, if it is a global; otherwise a Pakad. Private
                        // members are refused from other pages unless debugging, and a variable or
                        // Pakad at the start of the line is flagged Assign.
                        if (word.sugMila == Word.SugMila.Module) {
                            if (lastSubName == CRunner.FixModuleNames("globals", currentPage.nameToLower)) {
                                throw new Exception("Module calls are not allowed in sub Globals.");
                            }
                            CCodePage page = (CCodePage)form1.htCodePages[word.Value];
                            line.words.RemoveAt(wordI); // module name
                            line.words.RemoveAt(wordI); // "."
                            string moduleVarOrFunctionName = line.words[wordI].Value;
                            moduleVarOrFunctionName = CRunner.FixModuleNames(moduleVarOrFunctionName, page.nameToLower);
                            Word moduleVarOrFunction = line.words[wordI];
                            line.words.RemoveAt(wordI); // the actual var/function name is removed as it
                            // is replaces with "Mishtane"
                            if (page.htSubs.ContainsKey(moduleVarOrFunctionName)) {
                                if (!page.htSubs[moduleVarOrFunctionName].isPublic) {
                                    if (activePage != page && !debug) {
                                        throw new Exception(CRunner.ReturnFullName(moduleVarOrFunctionName) + " is a private member.");
                                    }
                                }
                                moduleVarOrFunction.sugMila = Word.SugMila.SubCall;
                            }
                            else {
                                if (page.htGlobals.ContainsKey(moduleVarOrFunctionName)) {
                                    if ((page.htGlobals[moduleVarOrFunctionName] & LinesWords.VarStatus.Private) == LinesWords.VarStatus.Private) {
                                        if (activePage != page && !debug) {
                                            throw new Exception(CRunner.ReturnFullName(moduleVarOrFunctionName) + " is a private member.");
                                        }
                                    }
                                    moduleVarOrFunction.sugMila = Word.SugMila.Mishtane;
                                    if (line.words.Count > wordI && line.words[wordI].Value == CConstants.Period) {
                                        moduleVarOrFunction.sugMila = Word.SugMila.Pakad;
                                    }
                                    if (wordI == 0) {
                                        moduleVarOrFunction.KeyWord = moduleVarOrFunction.KeyWord
                                        | Dbasic.Other.CConstants.Assign;
                                    }
                                }
                                else {
                                    moduleVarOrFunction.sugMila = Word.SugMila.Pakad;
                                    if (wordI == 0) {
                                        moduleVarOrFunction.KeyWord = moduleVarOrFunction.KeyWord
                                        | Dbasic.Other.CConstants.Assign;
                                    }
                                }
                            }
                            activePage = page;
                            moduleVarOrFunction.Value = CRunner.FixModuleNames(moduleVarOrFunction.Value, page.nameToLower);
                            word = moduleVarOrFunction;
                            line.words.Insert(wordI, moduleVarOrFunction);
                        }
						// A Pakad naming a struct on the active page becomes an array access: if b
						// has index 1, pt.b turns into pt(1). The period becomes an opener, the
						// field becomes its index from htStructs, and a closer is inserted. The
						// field goes through FixModuleNames because the map's keys were renamed
						// that way when the Type line was read, while a word after a period keeps
						// its plain spelling.
						if (word.sugMila == Word.SugMila.Pakad)
						{
							if ((activePage.htStructs.ContainsKey(word.Value)))
							{
								string varName = word.Value;
								word.sugMila = Word.SugMila.Mishtane;
								line.words[wordI] = word;
								line.words[wordI + 1] = new Word(Word.SugMila.Peula, CConstants.ParOpener, 0, 0);
								line.words[wordI + 2] = new Word(Word.SugMila.Mispar, activePage.htStructs[varName][CRunner.FixModuleNames(line.words[wordI + 2].Value, activePage.nameToLower)].ToString(CRunner.cul), 0, 0);
								line.words.Insert(wordI + 3, new Word(Word.SugMila.Peula, CConstants.ParCloser, 0, 0));
							}
						}
                        if (wordI > 0) {
                            wordLast = line.words[wordI - 1];
                            bool assignedAfterThen = false;
                            // After For, then or else, a variable or Pakad starts an assignment
                            // and gets Assign. A For counter counts as used (0); a local first
                            // assigned after then or else gets 1 like any other assignment.
                            if (wordLast.KeyWord == kwFor || wordLast.Value == "then" || wordLast.Value == "else") {
                                if (word.sugMila == Word.SugMila.Mishtane ||
                                    word.sugMila == Word.SugMila.Pakad) {
                                    assignedAfterThen = true;
                                    word.KeyWord = word.KeyWord | Dbasic.Other.CConstants.Assign;
                                    line.words[wordI] = word;
                                    if (word.sugMila == Word.SugMila.Mishtane) {
                                        if (!activePage.htGlobals.ContainsKey(word.Value)) {
                                            if (wordLast.KeyWord != kwFor) {
                                                if (!alVars.Contains(word.Value)) {
                                                    alVars.Add(word.Value, 1);
                                                    // we put one in order to flag it if it is never used
                                                    // until sub's end
                                                }
                                            }
                                            else {
                                                if (!alVars.Contains(word.Value))
                                                    alVars.Add(word.Value, 0);
                                                else
                                                    alVars[word.Value] = 0;
                                            }
                                        }
                                    }
                                }
                            }
                            // A variable, number or string is Immediate when it stands alone. It
                            // must be preceded by a non-operator word or by an opener, and
                            // followed by nothing, a closer, a comma or a non-operator. In x = a +
                            // 1 neither a (followed by +) nor 1 (preceded by +) qualifies; in x =
                            // 5 and f(1, 2) the numbers do.
                            if (!assignedAfterThen && (word.sugMila == Word.SugMila.Mishtane || word.sugMila == Word.SugMila.Mispar ||
                                word.sugMila == Word.SugMila.Mahrozet)) {
                                if (wordLast.sugMila != Word.SugMila.Peula ||
                                    wordLast.Value == CConstants.ParOpener || wordLast.Value == CConstants.Comma) {
                                    bool isImmediate = true;
                                    // this is so that
                                    if (wordI != line.words.Count - 1) {
                                        // "sub ShitA(sa)" will
                                        // not turn "sa" and
                                        // "(" into immediate
                                        Word wordNext = line.words[wordI + 1];
                                        if (wordNext.sugMila == Word.SugMila.Peula && wordNext.Value != CConstants.ParCloser &&
                                            wordNext.Value != CConstants.Comma) {
                                            isImmediate = false;
                                        }
                                    }
                                    if (isImmediate) {
                                        word.KeyWord = word.KeyWord | Dbasic.Other.CConstants.Immediate;
                                        line.words[wordI] = word;
                                    }
                                }
                            }
                        }
                        // A global gets Global. A global array must be followed by an opener and
                        // also gets Array; a plain global followed by an opener throws.
                        if (word.sugMila == Word.SugMila.Mishtane) {
                            if (activePage.htGlobals.ContainsKey(word.Value)) {
                                word.KeyWord = word.KeyWord | Dbasic.Other.CConstants.Global;
                                if ((activePage.htGlobals[word.Value] & VarStatus.Array) == VarStatus.Array) {
                                    // For an array of structs, pt(3).b becomes pt(3, 1) when b has
                                    // index 1. The matching closer (same KeyWord as the opener)
                                    // becomes a comma, the period becomes the field index and the
                                    // field name becomes a closer. This fills the extra dimension
                                    // FindGlobalVariables added to the declaration.
                                    if (activePage.htStructs.ContainsKey(word.Value)) {
										int parK = line.words[wordI + 1].KeyWord;
										int wordJ = wordI;
                                        Word tpar;
                                        do {
                                            tpar = line.words[++wordJ];
                                            // this is to skip 2d/3d/etc arrays
                                        } while (!(tpar.Value == ")" && tpar.KeyWord == parK));

										if ((line.words.Count - 1) > (wordJ + 1) && line.words[wordJ + 1].Value == CConstants.Period) {
											line.words[wordJ] = new Word(Word.SugMila.Klali, CConstants.Comma, 0, 0);
                                            string accesedLocation = CRunner.FixModuleNames(line.words[wordJ + 2].Value, activePage.nameToLower);
											string number = activePage.htStructs[word.Value][accesedLocation].ToString(CRunner.cul);
                                            line.words[wordJ + 1] = new Word(Word.SugMila.Mispar, number, 0, 0);
                                            line.words[wordJ + 2] = new Word(Word.SugMila.Peula, CConstants.ParCloser, 0, 0);

										}

                                    }
									if (line.words[wordI + 1].Value != CConstants.ParOpener) {
										throw new Exception("Missing '(' after array variable.");
									}
									word.KeyWord = word.KeyWord | Dbasic.Other.CConstants.Global | Dbasic.Other.CConstants.Array;
                                }
                                else {
                                    if (line.words.Count > wordI + 1) {
                                        if (line.words[wordI + 1].Value == CConstants.ParOpener) {
                                            // check if some dude put parentheses although
                                            // the variable has not been declared as an array
                                            throw new Exception("Use of undeclared array.");
                                        }
                                    }
                                }
                                // The flagged word replaces the original in the list.
                                line.words.RemoveAt(wordI);
                                line.words.Insert(wordI, word);
                            }
                            else {
								// A local followed by an opener is allowed only when
								// CRunner.UnfixModuleNames of its name is a control class or a
								// described object. It is replaced by the control keyword, and the
								// page-qualified name is added as a last string argument, so x(5)
								// on page p becomes control(5, p_x). A top-level comma inside the
								// call means a second argument was given, and that throws.
								if (line.words.Count > wordI + 1 && line.words[wordI + 1].Value == CConstants.ParOpener) {
									string nameToLook = CRunner.UnfixModuleNames(word.Value);
									if (InternalControls.controlClasses.ContainsKey(nameToLook) || Form1.htObjectsDescs.ContainsKey(nameToLook)) {
                                        alVars[word.Value] = 0;
                                        Word control = new Word(Word.SugMila.Shmura, "control", 0, CRunner.htKeyWords["control"]);
                                        line.words[wordI] = control;
                                        int wordJ = wordI + 1;
                                        Word parenthesis = line.words[wordJ];
                                        int lookFor = -parenthesis.KeyWord;
                                        while (!(parenthesis.Value == ")" && (-parenthesis.KeyWord) == lookFor)) {
                                            if (parenthesis.Value == ",") {
                                                if ((-parenthesis.KeyWord) == lookFor + 1) {
                                                    throw new Exception("Syntax error.\r\n" +
                                                                        " The type parameter should be removed.");
                                                }
                                            }
                                            wordJ++;
                                            parenthesis = line.words[wordJ];
                                        }
                                        line.words.Insert(wordJ, new Word(Word.SugMila.Klali, CConstants.Comma, 0));
                                        line.words.Insert(wordJ + 1, new Word(Word.SugMila.Mahrozet, currentPage.nameToLower + "_" + nameToLook, 0));
                                    }
                                    else {
                                        throw new Exception("Use of undeclared array.");
                                    }
                                }
                                // Names declared by Dim count as used, so an unread Dim variable
                                // is never reported.
                                if (isDim) {
                                    if (!alVars.Contains(word.Value))
                                        alVars.Add(word.Value, 0);
                                    else
                                        alVars[word.Value] = 0;
                                }
                                else {
                                    // When checking is on, reading a local that was never assigned
                                    // throws, unless the word is Immediate and either inside
                                    // parentheses or a known label. For example goto lbl passes,
                                    // since lbl stands alone at depth 0. When the name is known or
                                    // checks are off, the read sets it to 0, clearing any
                                    // never-used mark.
                                    if ((word.KeyWord & Dbasic.Other.CConstants.Assign) !=
                                        Dbasic.Other.CConstants.Assign) {
                                        if (!myDebug && Form1.blnCheckUnassigned && !alVars.Contains(word.Value)) {
                                            if ((parenthesisCounter == 0 && !CRunner.htLabels.Contains(word.Value)) || (word.KeyWord &
                                                    Dbasic.Other.CConstants.Immediate)
                                                != Dbasic.Other.CConstants.Immediate) {
                                                throw new Exception("Variable " +
                                                    CRunner.ReturnFullName(word.Value) +
                                                    " is used before it is assigned any value.");
                                            }
                                        }
                                        else
                                            alVars[word.Value] = 0;
                                    }
                                }
                            }
                        }
                        // Without dynamic controls, every Pakad must name a control or object
                        // known to the active page.
                        if (!dynamicControls) {
                            if (word.sugMila == Word.SugMila.Pakad) {
                                string nameToLook = CRunner.UnfixModuleNames(word.Value);
                                if (!activePage.htIControls.ContainsKey(nameToLook) && !activePage.htObjects.ContainsKey(nameToLook)) {
                                    throw new Exception(nameToLook +
                                        " is not a known control or object.");
                                }
                            }
                        }

                        if (wordI != 0) {
                            // When the line's second word is a Klali word, such as the placeholder
                            // AddLine inserts for a single-line If, the index of then goes into
                            // its Level and the negated index of else into its KeyWord. then also
                            // ends the condition.
                            if (wordI > 1 && line.words[1].sugMila == Word.SugMila.Klali &&
                                word.sugMila == Word.SugMila.Klali) {
                                if (word.Value == "then" || word.Value == "else") {
                                    inCondition = false;
                                    placeholder = line.words[1];
                                    if (word.Value == "then")
                                        placeholder.Level = wordI;
                                    else {
                                        placeholder.KeyWord = -wordI;
                                    }
                                    line.words[1] = placeholder;
                                }
                            }
                            // Inside a condition each opener is first marked { and pushed. A
                            // comparison, And or Or makes the innermost open one a
                            // ConditionOpener, and another operator other than a period turns a
                            // still-marked one back into a plain opener. At a closer the opener is
                            // popped, becomes a ConditionOpener if still marked, and gets Level
                            // set to minus the closer's index. In if (a = b) then the opener is a
                            // ConditionOpener; in if (a + b) > c it stays plain and only > is
                            // flagged Condition.
                            if (inCondition) {
                                if (word.sugMila == Word.SugMila.Klali &&
                                    word.Value.Length > 0) {
                                    if (word.Value[0] == '=' ||
                                        word.Value[0] == '<' || word.Value[0] == '>') {
                                        if (conditionParentheses.Count > 0) {
                                            int openerIndex = (int)conditionParentheses.Peek();
                                            // the 3 lines below make the open parenthesis a condition opener
                                            Word opener = line.words[openerIndex];
                                            opener.Value = CConstants.ParOpener;
                                            opener.KeyWord = CConstants.ConditionOpener;
                                            line.words[openerIndex] = opener;
                                        }
                                        word.KeyWord = CConstants.Condition;
                                        line.words[wordI] = word;
                                    }
                                }
                                if (word.sugMila == Word.SugMila.Klali &&
                                    conditionParentheses.Count > 0) {
                                    if (word.Value == "and" || word.Value == "or") {
                                        int openerIndex = (int)conditionParentheses.Peek();
                                        // the 3 lines below make the open parenthesis a condition opener
                                        Word opener = line.words[openerIndex];
                                        opener.Value = CConstants.ParOpener;
                                        opener.KeyWord = CConstants.ConditionOpener;
                                        line.words[openerIndex] = opener;
                                    }
                                }
                                if (word.sugMila == Word.SugMila.Peula) {
                                    if (word.Value == CConstants.ParOpener) {
                                        word.Value = "{";
                                        line.words[wordI] = word;
                                        conditionParentheses.Push(wordI);
                                    }
                                    else if (word.Value == CConstants.ParCloser) {
                                        int openerIndex = (int)conditionParentheses.Pop();
                                        Word opener = line.words[openerIndex];
                                        if (opener.Value == "{") {
                                            opener.Value = CConstants.ParOpener;
                                            opener.KeyWord = CConstants.ConditionOpener;
                                        }
                                        opener.Level = -wordI;
                                        line.words[openerIndex] = opener;
                                    }
                                    else if (word.Value != ".") {
                                        if (conditionParentheses.Count > 0) {
                                            int openerIndex = (int)conditionParentheses.Peek();
                                            Word opener = line.words[openerIndex];
                                            if (opener.Value == "{") {
                                                opener.Value = CConstants.ParOpener;
                                                line.words[openerIndex] = opener;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The line's last word must be able to end a statement: a reserved word,
                    // variable, sub call, number, string, Property, closer, then or type name.
                    // Anything else is a syntax error, except case else.
                    if (line.words.Count > 1 &&
                        word.sugMila != Word.SugMila.Shmura && word.sugMila != Word.SugMila.Mishtane &&
                        word.sugMila != Word.SugMila.SubCall && word.sugMila != Word.SugMila.Mispar &&
                        word.sugMila != Word.SugMila.Mahrozet && word.sugMila != Word.SugMila.Property &&
                        word.Value != CConstants.ParCloser && word.Value != "then"
                        && word.sugMila != Word.SugMila.TypeOf) {
						if (line.words[line.words.Count - 2].Value != "case" || word.Value != "else") {
							throw new Exception("Syntax error.");
						}
                    }
                }
            }
            // Every sub must be closed by the end of the page's range.
            if (lastSubLevel != 0) {
                throw new Exception("Missing End Sub.");
            }
        }

        /// <summary>
        /// Classifies one token and appends it to line.words, often merging it with lastWord: a
        /// number with a decimal point, two comparison characters, or end, else and do with the
        /// next keyword. i is the index in strLine of the character that ended the token. Some
        /// cases move i forward to consume more text (strings, comments, exponents), and a
        /// continuation sets it to -1. Reserved words drive the block tracking in sLoops, alLevel
        /// and CRunner.alGotoWords, and a sub's name records its place in CRunner.htSubs.
        /// </summary>
        void decideWordType(ref Word word, ref Line line, string strLine, ref int i,
            List<Line> lines) {
            if (word.Value == "")
                return;
            if (word.Value.Length == 1 && word.Value[0] == '_') {
                if (lastWord.Value == "sub") {
                    throw new Exception("Continuation character is not allowed here.");
                }
                // The character two before i is the one before the underscore. It must be blank or
                // another underscore, so x = a+_ throws while x = a + _ continues.
                if (strLine.Length >= 2) {
                    switch (strLine[i-2]) {
                        case '\t':
                        case '\n':
                        case ' ':
                        case '_':
                            break;
                        default:
                            throw new Exception("Continuation character must follow a space.");
                    }
                }
                // Only blanks or a comment may follow the underscore on its line.
                while (i < strLine.Length) {
                    switch (strLine[i]) {
                        case '\t':
                        case ' ':
                            break;
                        default:
                            if (strLine[i] == '\'') {
                                i = strLine.Length;
                            }
                            else {
                                throw new Exception("Only comments are allowed after a continuation character.");
                            }
                            break;
                    }
                    i++;
                }
                i = -1; // signals that the line continues on the next one
                return;
            }
            // A string token is cut at the first separator inside it, such as a space. When it
            // lacks its closing quote, the text from that separator up to the next quote is
            // appended, and i moves past that quote. For x = "a b" the token "a ends at the space
            // at 6, the next quote is at 8, so " b" is appended and i becomes 9. With no closing
            // quote the Substring call throws, and the catch in BreakToLines reports it. All
            // quotes are then removed.
            if (word.Value[0] == '"') {
                int lastIndex = word.Value.Length - 1;
                if (lastIndex == 0 || word.Value[lastIndex] != '"') {
                    int indexOfQuotationMarks = strLine.IndexOf("\"", i + 1);
                    word.Value = word.Value + strLine.Substring(i, indexOfQuotationMarks - i);
                    i = indexOfQuotationMarks + 1; // not taking care of the end quotation
                }
                word.Value = word.Value.Replace("\"", ""); // needs to be done for constants
                word.sugMila = Word.SugMila.Mahrozet;
            }
            else if (word.Value[0] == '\'') {
                i = strLine.Length;
                return; // avoid adding an empty Line
            }
            else if (word.Value[0] == '#') {
                i = strLine.Length;
                return; // avoid adding an empty Line
            }
            else if (word.Value == " ") {
                return;
            }
            else {
                // Other words are lowered before lookup; a quote inside such a word is a syntax
                // error.
                string tempWordValue = word.Value;
                if (word.Value.IndexOf("\"") > -1) {
                    throw new Exception("Syntax error.");
                }
                word.Value = word.Value.ToLower(CRunner.cul);
                // A named constant is replaced by its value and kind.
                if (CRunner.htConstants.Contains(word.Value)) {
                    word.sugMila = ((Constant)CRunner.htConstants[word.Value]).sugMila;
                    word.Value = ((Constant)CRunner.htConstants[word.Value]).Value;
                }
                else if (word.Value.IndexOf(",") > -1) {
                    // A comma records the negated parenthesis depth, which later tells top-level
                    // separators (0) from commas inside a call.
                    word.sugMila = Word.SugMila.Klali;
                    word.KeyWord = -lineParentheses;
                }
                else if (OPERATORS.IndexOf(word.Value.ToLower(CRunner.cul)) > -1 || word.Value == "mod") {
                    // 3.5 arrives as 3, a period and 5. The period after a number is merged into
                    // 3., and the 5 that follows is merged again in the number branch below.
                    if (lastWord.sugMila == Word.SugMila.Mispar && word.Value == ".") {
                        line.words.RemoveAt(line.words.Count - 1);
                        word.Value = lastWord.Value + word.Value;
                        word.sugMila = Word.SugMila.Mispar;
                    }
                    else {
                        // A variable followed by a period is re-added as a Module when a code page
                        // has that name, and as a Pakad otherwise. The period itself is still
                        // stored after it as an operator.
                        if (lastWord.sugMila == Word.SugMila.Mishtane && word.Value == ".") {
                            line.words.RemoveAt(line.words.Count - 1);
                            if (form1.htCodePages.Contains(lastWord.Value)) {
                                lastWord.sugMila = Word.SugMila.Module;
                            }
                            else {
                                lastWord.sugMila = Word.SugMila.Pakad;
                            }
                            line.words.Add(lastWord);
                        }
                        // Example f((a)): the first opener gets 0 and the second -1, the inner
                        // closer -1 and the outer 0, so matching parentheses carry the same
                        // KeyWord.
                        if (word.Value == CConstants.ParOpener) {
                            word.KeyWord = -lineParentheses;
                            lineParentheses++;
                        }
                        else if (word.Value == CConstants.ParCloser) {
                            lineParentheses--;
                            word.KeyWord = -lineParentheses;
                            if (lineParentheses < 0) {
                                throw new Exception(
                                "Invalid number of parentheses.");
                            }
                        }
                        // Two operators in a row are accepted only in these orders: a period after
                        // anything but a period; anything after an opener; a minus or an opener
                        // after anything but a closer; anything but an opener after a closer. So a
                        // * -b passes and a + * b throws.
                        if (lastWord.sugMila == Word.SugMila.Peula) {
                            if (word.Value == CConstants.Period && lastWord.Value != CConstants.Period) {
                                // ok
                            }
                            else if (lastWord.Value == CConstants.ParOpener) {
                                // ok
                            }
                            else if (lastWord.Value != CConstants.ParCloser && word.Value == "-") {
                                // ok
                            }
                            else if (lastWord.Value != CConstants.ParCloser && word.Value == CConstants.ParOpener) {
                                // ok
                            }
                            else if (lastWord.Value == CConstants.ParCloser && word.Value != CConstants.ParOpener) {
                                // ok
                            }
                            else {
                                throw new Exception("Syntax error.");
                            }
                        }
                        word.sugMila = Word.SugMila.Peula;
                    }
                }
                else if (CONDITIONS.IndexOf(word.Value) > -1 || word.Value == "and" || word.Value == "or") {
                    // Adjacent comparison characters are joined, so < then > gives <> and < then =
                    // gives <=.
                    if ("<>=".IndexOf(lastWord.Value) > -1 && "<>=".IndexOf(word.Value) > -1) {
                        line.words.RemoveAt(line.words.Count - 1);
                        word.Value = lastWord.Value + word.Value;
                    }
                    word.sugMila = Word.SugMila.Klali;
                }
                else {
                    // A separator not classified above, such as a tab, is dropped.
                    if (sepWord.IndexOf(word.Value) > -1)
                        return;
                    // end and the next word form one keyword, such as end if or end sub; else
                    // followed by if becomes else if.
                    if ((lastWord.sugMila == Word.SugMila.Klali && lastWord.Value == "end") ||
                        (lastWord.Value == "else" && word.Value == "if")) {
                        line.words.RemoveAt(line.words.Count - 1);
                        word.Value = lastWord.Value + " " + word.Value;
                    }
                    // do followed by while or until becomes do while or do until. This only
                    // happens when the do itself was stored as Klali below.
                    if (lastWord.sugMila == Word.SugMila.Klali && lastWord.Value == "do") {
                        if (word.Value == "while" || word.Value == "until") {
                            line.words.RemoveAt(line.words.Count - 1);
                            word.Value = lastWord.Value + " " + word.Value;
                        }
                    }
                    // Reserved words are recognized only when they do not follow a period, so a
                    // property may share a keyword's name.
                    if (CRunner.htKeyWords.ContainsKey(word.Value) && lastWord.Value != CConstants.Period) {
                        // In public sub or private sub, the modifier is the line's first word and
                        // is removed, leaving sub first.
                        if (word.Value == "sub") {
                            if (line.words.Count > 0)
                                line.words.RemoveAt(0);
                            // a modifier before a new sub is dropped
                        }
                        if (word.Value == "do") {
                            // A Do followed later on the line by While or Until is stored as a
                            // Klali word so the pair can be joined. Without one, the scan reaches
                            // the end, j equals the line length, and Do stays a reserved word.
                            string lowerLine = strLine.ToLower(CRunner.cul);
                            // The lookahead starts at i and stops at the first w or u on the rest
                            // of the line. A comment mark or colon ends the scan as if the line
                            // had ended, and an underscore throws.
                            int j = i;
                            for (; j < lowerLine.Length; j++) {
                                if (lowerLine[j] == '_') {
                                    throw new Exception("Continuation character is not allowed here.");
                                }
                                if (lowerLine[j] == 'w' || lowerLine[j] == 'u') {
                                    break;
                                }
                                if (lowerLine[j] == '\'' || lowerLine[j] == ':') {
                                    j = strLine.Length - 1;
                                }
                            }
                            if (j != strLine.Length) {
                                word.sugMila = Word.SugMila.Klali;
                                lastWord = word;
                                line.words.Add(word);
                                return;
                            }
                        }
                        word.sugMila = Word.SugMila.Shmura;
                        word.KeyWord = CRunner.htKeyWords[word.Value];
                        if (word.Value.StartsWith("add") && word.Value != "addevent") {
                            dynamicControls = true;
                        }
                        // An opening block keyword pushes its place (line index and word index)
                        // and gets a cleared list at its depth in alLevel; If also sets blnThen.
                        if (CRunner.htLoops.Contains(word.Value)) {
                            if (word.Value == "if") {
                                blnThen = true;
                            }
                            sLoops.Push(new LevelPlace(new Place(line.number, line.words.Count), word.Value));
                            if (sLoops.Count - 1 > alLevel.Count - 1)
                                alLevel.Add(new ArrayList());
                            else
                                ((ArrayList)alLevel[sLoops.Count - 1]).Clear();
                        }
                    }
                    else if (CRunner.htLoops.ContainsValue(word.Value)) {
                        // A closing keyword must be the one htLoops lists for the innermost open
                        // block; otherwise Missing Keyword names the expected one. The closer's
                        // keyword and Place are added to the block's list.
                        if ((string)CRunner.htLoops[((LevelPlace)sLoops.Peek()).word] != word.Value) {
                            throw new Exception("Missing Keyword: " + CRunner.htLoops[((LevelPlace)sLoops.Peek()).word]);
                        }
                        word.sugMila = Word.SugMila.Klali;
                        ArrayList al = (ArrayList)alLevel[sLoops.Count - 1];
                        al.Add(word.Value);
                        al.Add(new Place(line.number, line.words.Count));

                        // When the block is not the outermost, its opener's Level is set to the
                        // index where its entry starts in CRunner.alGotoWords. For If and Select
                        // the entry is the list's length followed by the keyword and Place pairs;
                        // other blocks add only the Places. Example: If, Else on a later line,
                        // then End If gives 4, "else", its Place, "end if", its Place.
                        if (sLoops.Count > 1) {
                            Place openerPlace = ((LevelPlace)sLoops.Peek()).place;
                            Line openerLine = lines[openerPlace.LineI];
                            Word opener = openerLine.words[openerPlace.WordI];
                            opener.Level = CRunner.alGotoWords.Count;
                            openerLine.words[openerPlace.WordI] = opener;
                            if (opener.Value == "if" || opener.Value == "select") {
                                CRunner.alGotoWords.Add(al.Count);
                                for (int i1 = 0; i1 < al.Count; i1 += 2) {
                                    CRunner.alGotoWords.Add(al[i1]);
                                    CRunner.alGotoWords.Add(al[i1 + 1]);
                                }
                            }
                            else {
                                for (int i1 = 0; i1 < al.Count; i1 += 2) {
                                    CRunner.alGotoWords.Add(al[i1 + 1]);
                                }
                            }
                        }
                        sLoops.Pop();
                    }
                    else if (CRunner.htGeneralKW.Contains(word.Value)) {
                        word.sugMila = Word.SugMila.Klali;
                        // else, else if and case are added to the open block's list with their
                        // place. For else if, the pair recorded for the preceding else is removed
                        // first, because the merged word now stands at that same position.
                        if (word.Value == "else" || word.Value == "else if" || word.Value == "case") {
                            ArrayList av = (ArrayList)alLevel[sLoops.Count - 1];
                            if (word.Value == "else if") {
                                av.RemoveRange(av.Count - 2, 2);
                            }
                            av.Add(word.Value);
                            av.Add(new Place(line.number, line.words.Count));
                        }
                    }
                    else if (Char.IsLetter(word.Value[0])) {
                        // Letter words become a TypeOf after As and a Property after a period.
                        // Otherwise, unless the word names a code page, it is renamed by
                        // FixModuleNames for the current page and becomes a SubCall if the page
                        // has such a sub, or a Mishtane if not.
                        if (lastWord.sugMila == Word.SugMila.Klali && lastWord.Value == "as") {
                            word.sugMila = Word.SugMila.TypeOf;
						}
						else if (lastWord.Value == CConstants.Period) {
                            word.sugMila = Word.SugMila.Property;
						}
                        else if (!form1.htCodePages.Contains(word.Value)) {
                            word.Value = CRunner.FixModuleNames(word.Value, currentPage.nameToLower);
                            if (currentPage.htSubs.ContainsKey(word.Value)) {
                                word.sugMila = Word.SugMila.SubCall;
                            }
                            else {
                                if (tdGUI) {
                                    // The IDE run keeps the spelling as typed, except for globals.
                                    if (word.Value != "globals")
                                        word.Value = tempWordValue;
                                }
                                word.sugMila = Word.SugMila.Mishtane;
                            }
                        }
                        else {
                            word.sugMila = Word.SugMila.Mishtane;
                        }
                    }
                    else {
                        // Numbers: a digit token after a period becomes .5 style, and after a
                        // number it is joined to it (3. and 5 give 3.5). The result is parsed and
                        // written back with CRunner.cul. A token ending in e is an exponent cut at
                        // the next separator, such as the minus in 1e-5. The text up to the
                        // following separator, -5 here, is appended unparsed, and i moves to that
                        // separator.
                        bool endsWithE = false;
                        if (word.Value[word.Value.Length - 1] == 'e') {
                            endsWithE = true;
                        }
                        // check if the last word was a "."
                        if (lastWord.Value == CConstants.Period) {
                            line.words.RemoveAt(line.words.Count - 1);
                            word.Value = CConstants.Period + word.Value;
                            // remvoving the "."
                        }
                        else if (lastWord.sugMila == Word.SugMila.Mispar) {
                            // check if the last word was a number, that combined with the current number is a legal double
                            line.words.RemoveAt(line.words.Count - 1);
                            word.Value = lastWord.Value + word.Value; // adding the prev. word
                        }
                        if (!endsWithE) {
                            word.Value = double.Parse(word.Value, CRunner.cul).ToString(CRunner.cul);
                        }
                        else {
                            int nextSeparator = strLine.IndexOfAny(sepWord.ToCharArray(), i + 1);
                            if (nextSeparator != -1) {
                                word.Value = word.Value + strLine.Substring(i, nextSeparator - i);
                                i = nextSeparator;
                            }
                            else {
                                word.Value = word.Value + strLine.Substring(i, strLine.Length - i);
                                i = strLine.Length;
                            }
                        }
                        word.sugMila = Word.SugMila.Mispar;
                    }
                }
            }
            // The word after a reserved sub is its name. Its Sub gets a Place whose line index is
            // lines.Count, the index AddLine will give this line, and is entered in
            // CRunner.htSubs, where a second sub of the same name makes Add throw.
            if ((lastWord.Value == "sub") && (lastWord.sugMila == Word.SugMila.Shmura)) {
                if (word.Value.IndexOf("_") == -1)
                    throw new Exception("A module and a sub cannot share the same name: " + word.Value);
                Sub sub = currentPage.htSubs[word.Value];
                sub.place = new Place(lines.Count, line.words.Count);
                CRunner.htSubs.Add(word.Value, sub);
            }
            // The word becomes lastWord for the next token and is appended to the line.
            lastWord = word;
            line.words.Add(word);
        }

        // i => the index at the String
        // index => eol-deleted index
        // the +2 is for the eol stuff.
        void BreakLine(ref Line line, ref List<Line> lines, string strLine, ref Word word, ref int lineIndex, string[] strLines,
            ref int displayLine, ref int index) {
            // Scans strLine character by character. Each sepWord character ends the pending token,
            // which starts just after lastConsumed, and both the token and the separator go to
            // decideWordType. A colon either ends a label declaration or splits the line into
            // statements, with the rest parsed recursively under the same display line. When
            // decideWordType returns a WordIndex of -1 the line continues: the next source line is
            // appended and scanning resumes where it stopped, so one Line can span several source
            // lines.
            int WordIndex;
            int lastIndex = strLine.Length - 1;
            int lastConsumed = -1;
            // An empty source line adds nothing.
            if (lastIndex == -1)
                return;
            WordIndex = 0;
            while (true) {
                bool continued = false;
                bool finished = false;
                while (WordIndex <= lastIndex)
                {
                    if (sepWord.IndexOf(strLine[WordIndex]) > -1)
                    {
                        word.Level = 0;
                        word.KeyWord = 0;
                        // The pending token is the text between the previous separator and this
                        // one; it is empty when two separators meet, and decideWordType ignores
                        // it.
                        word.Value = strLine.Substring(lastConsumed + 1, WordIndex - lastConsumed - 1);
                        decideWordType(ref word, ref line, strLine, ref WordIndex, lines);
                        if (WordIndex == -1)
                        {
                            continued = true;
                            break;
                        }
                        // decideWordType moved past the end (comment, string or exponent), so the
                        // line is complete.
                        if (WordIndex > lastIndex)
                        {
                            finished = true;
                            break;
                        }
                        if (strLine[WordIndex] == ':')
                        {
                            // A single variable that is not a sub name, followed by a colon, is a
                            // label. Only blanks or a comment may follow it, and the label is
                            // registered with the index its line will receive and word position
                            // -1.
                            if (line.words.Count == 1 && word.sugMila == Word.SugMila.Mishtane && !currentPage.htSubs.ContainsKey(word.Value))
                            {
                                WordIndex++;
                                for (; WordIndex < strLine.Length; WordIndex++)
                                {
                                    if ("\t '".IndexOf(strLine[WordIndex]) == -1)
                                    {
                                        throw new Exception("Unexpected character after label declaration.");
                                    }
                                    if (strLine[WordIndex] == '\'')
                                    {
                                        break;
                                    }
                                }
                                CRunner.htLabels.Add(word.Value, new Place(lines.Count, -1));
                                word.sugMila = Word.SugMila.Tavit;
                                line.words[0] = word;
                                finished = true;
                                break;
                            }
                            // Any other colon separates statements: the words so far become a
                            // Line, and the text after the colon is broken as the next one. For a
                            // = 1: b = 2, two lines are stored with the same display line.
                            AddLine(ref line, ref lines, strLine);
                            BreakLine(ref line, ref lines, strLine.Substring(WordIndex + 1,
                                                                             lastIndex - WordIndex), ref word, ref lineIndex,
                                      strLines, ref displayLine, ref index);
                            return;
                        }
                        // The separator itself is classified next: blanks and tabs are dropped
                        // there, while operators, parentheses and commas are kept.
                        word.Value = strLine[WordIndex].ToString(CRunner.cul);
                        decideWordType(ref word, ref line, strLine, ref WordIndex, lines);
                        if (WordIndex == -1)
                        {
                            continued = true;
                            break;
                        }
                        if (WordIndex > lastIndex)
                        {
                            finished = true;
                            break;
                        }
                        // Either call may have moved WordIndex forward past consumed text;
                        // lastConsumed marks that point so the next token starts right after it.
                        lastConsumed = WordIndex;
                    }
                    WordIndex++;
                }
                // The text after the last separator is the final token of the line.
                if (!continued && !finished) {
                    word.Level = 0;
                    word.KeyWord = 0;
                    word.Value = strLine.Substring(lastConsumed + 1, WordIndex - lastConsumed - 1);
                    decideWordType(ref word, ref line, strLine, ref WordIndex, lines);
                    if (WordIndex == -1)
                        continued = true;
                }
                if (!continued) {
                    // ended
                    AddLine(ref line, ref lines, strLine);
                    return;
                }
                // the line continues on the next source line
                lineIndex += eolSize;
                // lineIndex has moved by two because the split array holds an empty entry inside
                // each CR LF pair. If the entry reached is empty, it steps one further.
                if (strLines[lineIndex].Length == 0) {
                    lineIndex++;
                }
                // The joined text keeps a newline for the error message. The display line and
                // running offset advance for the added source line, so an error is reported
                // against the last line joined.
                line.text = line.text + "\n" + strLines[lineIndex];
                displayLine++;
                index = index + strLines[lineIndex].Length + eolSize;
                // Scanning resumes at the old end of the line, and lastConsumed marks the last
                // character already consumed, so the appended text is broken into words as if it
                // had always been part of this line.
                WordIndex = strLine.Length;
                lastConsumed = strLine.Length - 1;
                strLine = strLine + strLines[lineIndex];
                lastIndex = strLine.Length - 1;
            }
        }
    }
}
