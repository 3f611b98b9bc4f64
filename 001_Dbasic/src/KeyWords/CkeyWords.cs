using Dbasic.Other;

namespace Dbasic.KeyWords
{
    /// <summary>
    /// Keyword codes that words are compared with. A "byref" word is a general word and keeps
    /// KeyWord 0, as "(", "," and "=" at depth 0 do, so ByRef is the code after the last id of
    /// CRunner.htKeyWords (138), which no word carries: a Control(...) read after such a word is
    /// not taken for an assignment.
    /// </summary>
    public enum CwKeyWords
    {
        ByRef = 139
    }

    /// <summary>
    /// Base of keyword handlers; Run dispatches to Method, which must return the place after the
    /// keyword's arguments.
    /// </summary>
    public abstract class CkeyWords
    {
        /// <summary>
        /// Flags naming the kind passed as RunCode's string argument: false evaluates a number,
        /// true a string.
        /// </summary>
        protected const bool MATH = false;
        protected const bool STRING = true;

        protected CRunner CRunner;

        public CkeyWords()
        {
            
        }

        public CkeyWords(CRunner CRunner)
        {
            this.CRunner = CRunner;
        }


        public MethodReturn Run(Place place, ref Locals locals)
        {
            return Method(place, ref locals);
        }

        public abstract MethodReturn Method(Place place, ref Locals locals);
    }
}
