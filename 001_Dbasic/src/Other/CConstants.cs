/*
 * Holds shared token strings and single-bit flags that are tested against Word.KeyWord with a
 * bitwise AND, as in (w.KeyWord & Immediate) == Immediate. Immediate is the sign bit,
 * int.MinValue.
 */
using System;

namespace Dbasic.Other
{
	public class CConstants
	{
		public CConstants()
		{
		}

		public const string ParOpener = "(", ParCloser = ")", Comma = ",", Period = ".";

		public static readonly int
			Immediate = -2147483648, // 1000,0000,0000,0000,0000,0000,0000,0000
			Assign = 0x40000000, // 0100,0000,0000,0000,0000,0000,0000,0000
			Global = 0x20000000, // 0010,0000,0000,0000,0000,0000,0000,0000
			Array = 0x10000000, // 0001,0000,0000,0000,0000,0000,0000,0000
			Condition = 0x4000000, // 0000,0100,0000,0000,0000,0000,0000,0000
			ConditionOpener = 0x2000000; // 0000,0010,0000,0000,0000,0000,0000,0000
	}
}
