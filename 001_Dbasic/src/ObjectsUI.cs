using System.Collections.Generic;

namespace Dbasic
{
    /// <summary>
    /// An object of a component library that the project holds: its members' descriptions and
    /// names for smart help, and its name and class.
    /// </summary>
    public class ObjectsUI
    {
        public Dictionary<string, string> desc;
        public List<SProperties> fields;
        public string UpperCaseName;
        public string className;
    }
}
