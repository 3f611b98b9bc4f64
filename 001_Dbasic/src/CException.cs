using System;

namespace Dbasic
{
    /// <summary>
    /// A script error that RunCode passes on untouched.
    /// </summary>
    public class CException : Exception
    {
        public CException(string message) : base(message) { }
    }
}
