namespace Dbasic.KeyWords
{
	/// <summary>
	/// Implements Do Until ... Loop: CkwWhile's loop, left when the condition is true.
	/// </summary>
	public class CkwUntil : CkwWhile
	{
		public CkwUntil(CRunner CRunner)
            : base(CRunner)
		{
            until = true;
		}
	}
}
