/*
 * Keeps the current language's captions in mStrings, which Load replaces. The English table is
 * read only when the current table first lacks a key, and is then cached.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace FreeYouTubeToMp3Downloader
{
    /// <summary>
    /// UI captions read from Strings\(culture name).txt beside the exe, one KEY=Value a line.
    /// A missing file or key falls back to English, then to the key itself.
    /// </summary>
    public static class StringTable
    {
        public static CultureInfo CurrentCulture = new CultureInfo("en-US");

        private static Dictionary<string, string> mStrings = new Dictionary<string, string>();
        private static Dictionary<string, string> mEnglish;

        public static void Load(CultureInfo culture)
        {
            // A missing file gives an empty table, so every key falls through to English.
            mStrings = ReadTable(culture.Name);
        }

        public static string Get(string key)
        {
            string value;
            if (mStrings.TryGetValue(key, out value))
                return value;
            if (mEnglish == null)
                mEnglish = ReadTable("en-US");
            if (mEnglish.TryGetValue(key, out value))
                return value;
            // Example: Get("Save") with "Save" in neither table returns "Save".
            return key;
        }

        private static Dictionary<string, string> ReadTable(string name)
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            string file = Path.Combine(Path.Combine(Application.StartupPath, "Strings"), name + ".txt");
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int i = line.IndexOf('=');
                    // Lines without '=', or starting with it, are skipped. The key is trimmed but
                    // the value is not, so "OK = Yes" stores " Yes", and a later duplicate key
                    // replaces an earlier one.
                    if (i > 0)
                        table[line.Substring(0, i).Trim()] = line.Substring(i + 1);
                }
            }
            return table;
        }
    }
}
