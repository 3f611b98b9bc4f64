/*
 * Orders objects numerically by parsing their text with CRunner.cul, so "9" sorts before "10";
 * non-numeric text makes Parse throw.
 */
using System;
using System.Collections;

namespace Dbasic.Other
{
	public class CCompareNumbers : IComparer
	{
		public CCompareNumbers()
		{
		}

		#region IComparer Members

		public int Compare(object x, object y)
		{
			double dx = Double.Parse(x.ToString(), CRunner.cul);
			double dy = Double.Parse(y.ToString(), CRunner.cul);
			return dx.CompareTo(dy);
		}

		#endregion
	}
}
