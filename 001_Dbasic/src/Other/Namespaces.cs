// Dbasic.Forms and Dbasic.Enhanced are named in using lines and hold nothing.
namespace Dbasic.Forms { }
namespace Dbasic.Enhanced { }
