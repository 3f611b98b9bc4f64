/*
 * Reads and writes plain key=value text files in UTF-8. INIList keeps pairs in the order they were
 * added, and Save writes them one per line. Load reads lines back into a dictionary and stops at
 * the first line that has no equals sign.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Dbasic;


namespace Dbasic.Other
{
    class INIFile
    {
        public static void Save(INIList list, string file)
        {
            using (StreamWriter w = new StreamWriter(file, false, Encoding.UTF8))
            {
                Save(list, w);
            }
        }
        /// <summary>
        /// Pairs are written in list order with no escaping, so a key added twice is written twice.
        /// </summary>
        public static void Save(INIList list, StreamWriter sw)
        {
            foreach (KeyValuePair<string, string> value in list.values)
            {
                sw.WriteLine(value.Key + "=" + value.Value);
            }
        }
        public static IDictionary<string, string> Load(string file)
        {
            using (StreamReader r = new StreamReader(file, Encoding.UTF8))
            {
                string nextLine;
                return Load(r, out nextLine);
            }
        }
        /// <summary>
        /// Each line is split at its first '=', so a value may itself contain '='. A key that
        /// repeats keeps its last value. The first line without '=' ends the read and comes back in
        /// nextLine with "\r\n" appended. nextLine stays null if the stream ends first.
        /// </summary>
        public static IDictionary<string, string> Load(StreamReader sr, out string nextLine)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            string s = null;
            nextLine = null;
            while ((s = sr.ReadLine()) != null)
            {
                int p = s.IndexOf("=");
                if (p == -1)
                {
                    nextLine = s + "\r\n";
                    break; 
                }
                string key = s.Substring(0, p);
                string value = s.Substring(p + 1);
                dict[key] = value;
            }
            return dict;
        }
    }
    class INIList
    {
        public List<KeyValuePair<string, string>> values;
        public INIList()
        {
            values = new List<KeyValuePair<string, string>>();
        }
        /// <summary>
        /// The value is turned into text using the culture in CRunner.cul.
        /// </summary>
        public void Add(string key, object value)
        {
            values.Add(new KeyValuePair<string, string>(key, (string)Convert.ChangeType(value, typeof(string), CRunner.cul)));
        }
    }
}
