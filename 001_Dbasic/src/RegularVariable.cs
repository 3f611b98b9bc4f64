/*
 * Holds one script value as text, a boolean or a number; each kind reads and writes itself as text
 * or as a double, and all its number parsing goes through ParseNumber with CRunner.cul.
 */
using System;

namespace Dbasic
{
    /// <summary>
    /// A variable of one value. Text and numbers convert both ways: "" reads as 0, and booleans
    /// read as "true" and "false".
    /// </summary>
    public abstract class RegularVariable
    {
        public abstract Type VariableType { get; }
        public abstract string ToStringValue();
        public abstract double ToDoubleValue();
        public abstract void FromString(string s);
        public abstract void FromNumber(double d);

        /// <summary>
        /// Null or empty text gives 0; other text that is not a number under CRunner.cul makes
        /// double.Parse throw.
        /// </summary>
        public static double ParseNumber(string s)
        {
            if (s == null || s.Length == 0)
                return 0;
            return double.Parse(s, CRunner.cul);
        }
    }

    public class RegularString : RegularVariable
    {
        string value;
        public RegularString(string value) { this.value = value; }
        public override Type VariableType { get { return typeof(string); } }
        public override string ToStringValue() { return value; }
        public override double ToDoubleValue() { return ParseNumber(value); }
        public override void FromString(string s) { value = s; }
        public override void FromNumber(double d) { value = d.ToString(CRunner.cul); }
    }

    public class RegularBool : RegularVariable
    {
        bool value;
        public RegularBool(bool value) { this.value = value; }
        public override Type VariableType { get { return typeof(bool); } }
        public override string ToStringValue() { return value ? "true" : "false"; }
        public override double ToDoubleValue() { return value ? 1 : 0; }
        /// <summary>
        /// Case is ignored: "True" gives true, "false" and "" give false, "2" gives true and "0"
        /// false; other text reaches ParseNumber and throws.
        /// </summary>
        public override void FromString(string s) { s = s.ToLower(CRunner.cul); value = s == "true" || (s != "false" && s.Length > 0 && ParseNumber(s) != 0); }
        public override void FromNumber(double d) { value = d != 0; }
    }

    /// <summary>
    /// Serves every numeric type of Dim: the value is kept as the declared type would hold it; a
    /// Char holds its character code.
    /// </summary>
    public class RegularNumber : RegularVariable
    {
        double value;
        Type type;
        /// <summary>
        /// type is set first because FromNumber reads it to convert the start value.
        /// </summary>
        public RegularNumber(double value, Type type) { this.type = type; FromNumber(value); }
        public override Type VariableType { get { return type; } }
        public override string ToStringValue() { return value.ToString(CRunner.cul); }
        public override double ToDoubleValue() { return value; }
        public override void FromString(string s) { FromNumber(ParseNumber(s)); }
        /// <summary>
        /// A char keeps the truncated code, so 65.7 becomes 65; other types go through
        /// Convert.ChangeType, which rounds half to even for integers (2.5 gives 2 for Int32) and
        /// throws when out of range.
        /// </summary>
        public override void FromNumber(double d) { value = type == typeof(double) ? d : type == typeof(char) ? (char)d : Convert.ToDouble(Convert.ChangeType(d, type, CRunner.cul), CRunner.cul); }
    }
}
