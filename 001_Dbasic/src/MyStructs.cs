/*
 * Holds the small value types the interpreter passes around. Word is a token with a category, a
 * level and a keyword number. Place is a line and word position. RunReturn and MethodReturn carry
 * a result together with the position after it. WrapControl pairs a runtime object with its
 * handler. Locals holds one scope's variables. Because Place is a struct, a method that moves
 * through words changes only its own copy. Callers must take the updated position from the
 * returned struct.
 */
using System;
using System.Collections.Generic;

namespace Dbasic
{
    public struct Word
    {
        public string Value;
        public SugMila sugMila;
        public int Level;
        public int KeyWord;

        /// <summary>
        /// The shorter constructors below set KeyWord to 0, and the two-argument one sets sugMila
        /// to Klali.
        /// </summary>
        public Word(SugMila type, string Value, int level, int keyWord)
        {
            Level = level;
            sugMila = type;
            this.Value = Value;
            KeyWord = keyWord;
        }

        public Word(SugMila type, string Value, int level)
        {
            Level = level;
            sugMila = type;
            this.Value = Value;
            KeyWord = 0;
        }
        public Word(string Value, int level)
        {
            Level = level;
            sugMila = SugMila.Klali;
            this.Value = Value;
            KeyWord = 0;
        }

        /// <summary>
        /// Numbering starts at 1, so a default Word's sugMila of 0 matches no named member.
        /// </summary>
        public enum SugMila : byte
        {
            Shmura = 1,
            Peula,
            SubCall,
            Mahrozet,
            Mishtane,
            Pakad,
            Property,
            Klali,
            Mispar,
            Tavit,
            Module,
            TypeOf,
            ControlShem
        }
    }

    public struct Place
    {
        public int LineI;
        public int WordI;
        public Place(int lineI, int wordI)
        {
            LineI = lineI;
            WordI = wordI;
        }
    }

    public struct RunReturn
    {
        public Place place;
        public string vString;
        public double vDouble;
        public Word word;
        public RunReturn(Place place, string vString, double vDouble, Word word)
        {
            this.place = place;
            this.vString = vString;
            this.vDouble = vDouble;
            this.word = word;
        }
    }

    public struct MethodReturn
    {
        public Place place;
        public string vString;

        public MethodReturn(Place place, string vString)
        {
            this.place = place;
            this.vString = vString;
        }

        /// <summary>
        /// The number argument is not stored; the control properties pass 0 here.
        /// </summary>
        public MethodReturn(Place place, string vString, double vDouble)
        {
            this.place = place;
            this.vString = vString;
        }
        public MethodReturn(Place place)
        {
            this.place = place;
            vString = null;
        }
    }

    /// <summary>
    /// control is the object a script name refers to, such as a SaveFileDialog or a Stack. cControl
    /// is the handler whose Property interprets it.
    /// </summary>
    public struct WrapControl
    {
        public Object control;
        public Dbasic.Controls.CControls cControl;

        public WrapControl(Object control, Dbasic.Controls.CControls cControl)
        {
            this.control = control;
            this.cControl = cControl;
        }
    }

    /// <summary>
    /// The two dictionaries are not created here and stay null until assigned. errorLabel starts at
    /// CRunner.emptySpace.
    /// </summary>
    public class Locals
    {
        public Dictionary<string, ArrayVariable> Arrays;
        public Dictionary<string, RegularVariable> Reg;
        public Place errorLabel = CRunner.emptySpace;
    }

    /// <summary>
    /// An operand of a formula being worked out: its value, its operator's priority and the index
    /// of the operand that has taken it in.
    /// </summary>
    public struct NUMtype
    {
        public double val;
        public int pri;
        public int owned;
    }

    public struct Constant
    {
        public string Value;
        public Word.SugMila sugMila;
        /// <summary>
        /// Pairs a constant's text with the category its words take.
        /// </summary>
        public Constant(string Value, Word.SugMila sugMila)
        {
            this.Value = Value;
            this.sugMila = sugMila;
        }
    }
}
