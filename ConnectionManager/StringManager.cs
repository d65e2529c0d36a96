using System.Collections.Generic;
using System.IO;

namespace ConnectionManager
{
    /// <summary>
    /// The texts shown to the user: key=text lines of Strings.txt, beside the program.
    /// </summary>
    static class StringManager
    {
        private const string StringsFile = "Strings.txt";

        private static Dictionary<string, string> m_strings;

        /// <summary>
        /// The text for the key, else the key itself
        /// </summary>
        internal static string Translate(string key)
        {
            // Loaded on first use. If reading the file throws, m_strings stays an empty
            // dictionary, and later calls return every key unchanged.
            if (m_strings == null)
            {
                Load();
            }
            string text;
            return m_strings.TryGetValue(key, out text) ? text : key;
        }

        private static void Load()
        {
            m_strings = new Dictionary<string, string>();
            string file = Path.Combine(Path.GetDirectoryName(typeof(StringManager).Assembly.Location), StringsFile);
            foreach (string line in File.ReadAllLines(file))
            {
                int separator = line.IndexOf('=');
                // Lines without '=' or starting with '=' are skipped. Splitting at the first '='
                // lets the text contain '='. A repeated key keeps its last line.
                if (separator > 0)
                {
                    m_strings[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }
        }
    }
}
