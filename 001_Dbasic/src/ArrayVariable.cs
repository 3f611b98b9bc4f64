/*
 * Stores a script array of any rank and converts its elements to and from strings and doubles,
 * with one subclass per element kind: string, bool, and every numeric type including char. Callers
 * pass one index per dimension, so the indices array must be as long as Rank or Array.GetValue and
 * SetValue throw. The element type is never stored separately; it is always read from the runtime
 * type of the live array.
 */
using System;

namespace Dbasic
{
    /// <summary>
    /// An array variable of any rank; GetAll gives the live array.
    /// </summary>
    public abstract class ArrayVariable
    {
        protected Array array;
        public Array GetAll() { return array; }
        /// <summary>
        /// Replaces the whole array; Rank, IsString and VariableType then follow the new array's
        /// element type.
        /// </summary>
        public void SetAll(Array a) { array = a; }
        public int Rank { get { return array.Rank; } }
        public bool IsString { get { return VariableType == typeof(string); } }
        /// <summary>
        /// Reads the element type from the array's runtime type, so an int[,] array gives Int32.
        /// </summary>
        public Type VariableType { get { return array.GetType().GetElementType(); } }
        public abstract string ToStringValue(int[] indices);
        public abstract double ToDoubleValue(int[] indices);
        public abstract void FromString(string s, int[] indices);
        public abstract void FromNumber(double d, int[] indices);
    }

    /// <summary>
    /// Unset items read "".
    /// </summary>
    public class ArrayString : ArrayVariable
    {
        public ArrayString(Array array) { this.array = array; }
        public override string ToStringValue(int[] indices) { return (string)array.GetValue(indices) ?? ""; }
        public override double ToDoubleValue(int[] indices) { return RegularVariable.ParseNumber(ToStringValue(indices)); }
        public override void FromString(string s, int[] indices) { array.SetValue(s, indices); }
        /// <summary>
        /// The number is stored as its text in CRunner.cul, the same culture the other conversions
        /// use.
        /// </summary>
        public override void FromNumber(double d, int[] indices) { array.SetValue(d.ToString(CRunner.cul), indices); }
    }

    public class ArrayBool : ArrayVariable
    {
        public ArrayBool(Array array) { this.array = array; }
        public override string ToStringValue(int[] indices) { return (bool)array.GetValue(indices) ? "true" : "false"; }
        public override double ToDoubleValue(int[] indices) { return (bool)array.GetValue(indices) ? 1 : 0; }
        /// <summary>
        /// The text goes through RegularBool's parsing, and the element becomes whether the
        /// resulting number is nonzero.
        /// </summary>
        public override void FromString(string s, int[] indices) { RegularBool b = new RegularBool(false); b.FromString(s); array.SetValue(b.ToDoubleValue() != 0, indices); }
        /// <summary>
        /// Any nonzero value is true, so both -3 and 0.5 store true.
        /// </summary>
        public override void FromNumber(double d, int[] indices) { array.SetValue(d != 0, indices); }
    }

    /// <summary>
    /// Every numeric element type; a Char element holds its character code.
    /// </summary>
    public class ArrayNumber : ArrayVariable
    {
        Type type;
        public ArrayNumber(Array array, Type type) { this.array = array; this.type = type; }
        public override string ToStringValue(int[] indices) { return ToDoubleValue(indices).ToString(CRunner.cul); }
        /// <summary>
        /// A char element gives its code, so 'A' reads as 65; every other type goes through
        /// Convert.
        /// </summary>
        public override double ToDoubleValue(int[] indices) { object o = array.GetValue(indices); return o is char ? (char)o : Convert.ToDouble(o, CRunner.cul); }
        public override void FromString(string s, int[] indices) { FromNumber(RegularVariable.ParseNumber(s), indices); }
        /// <summary>
        /// For integer types Convert.ChangeType rounds half to even, so 2.5 stores 2 and 3.5 stores
        /// 4, and a value out of range throws; a char target truncates instead, so 65.9 stores 'A'.
        /// </summary>
        public override void FromNumber(double d, int[] indices) { array.SetValue(type == typeof(char) ? (object)(char)d : Convert.ChangeType(d, type, CRunner.cul), indices); }
    }
}
