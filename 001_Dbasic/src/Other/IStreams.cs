using System;
using System.Text;
using System.IO;

namespace Dbasic
{
    /// <summary>
    /// A file opened by FileOpen, kept in CRunner.htStreams.
    /// </summary>
    public interface IStream
    {
        void Close();
        void Flush();
    }
}

namespace Dbasic.Other
{
    public class CStreamRandom : FileStream, IStream
    {
        public CStreamRandom(string path, FileMode fileMode, FileAccess fileAccess)
            : base(path, fileMode, fileAccess) { }
    }
    /// <summary>
    /// Flush always throws, since a read-only stream has nothing to write out.
    /// </summary>
    public class CStreamReader : StreamReader, IStream
    {
        public CStreamReader(string path, System.Text.Encoding encoding)
            : base(path, encoding) { }
        //has close function
        //has readchar
        //readline
        public void Flush() { throw new Exception("Readonly stream cannot be flushed."); }
    }
    public class CStreamWriter : StreamWriter, IStream
    {
        /// <summary>
        /// With append true, writes go to the end of an existing file; with false, the file is
        /// overwritten. A missing file is created.
        /// </summary>
        public CStreamWriter(string path, bool append, System.Text.Encoding encoding)
            : base(path, append, encoding) { }
        //write
        //writeline
        //has close funcction
    }
}
