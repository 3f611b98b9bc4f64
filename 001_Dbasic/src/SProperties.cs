/*
 * Pairs a menu text with a keyboard text, and orders instances by menu text alone, so sorting
 * arranges them by menu text.
 */
using System;

namespace Dbasic {
    public class SProperties : IComparable // for sorting menu items
    {
        public string mnuText;
        public string kybdText;

        public SProperties(string mnuText, string kybdText)
        {
            this.mnuText = mnuText;
            this.kybdText = kybdText;
        }

        public int CompareTo(object obj)
        {
            // Uses culture-sensitive string comparison; a null or non-SProperties argument throws
            // instead of comparing.
            return mnuText.CompareTo(((SProperties)obj).mnuText);
        }
    } // SProperties
} // namespace
