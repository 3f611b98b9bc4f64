/*
 * Plays a sound file named by one string argument, resolved against CRunner.b4pDir, and returns no
 * value.
 */
using System.Reflection;
using System.IO;


namespace Dbasic.KeyWords
{
    public class CkwSound : CkeyWords
    {
        public CkwSound(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            // The "(" is consumed and checked, and ThrowError reports a missing one with the line
            // index.
            if (CRunner.nextWord(true, ref place).Value != "(")
            {
                CRunner.ThrowError("Missing \"(\"",place.LineI);
            }
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            // Steps over the closing parenthesis after the file name.
            place.WordI += 1;

            new Sound(Path.Combine(Dbasic.CRunner.b4pDir,rr.vString)).Play();
            return new MethodReturn(place);
        }
    }
}
