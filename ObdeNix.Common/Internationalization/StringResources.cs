using ObdeNix.Common.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ObdeNix.Common.Internationalization
{
    /// <summary>
    /// Texts shown to the user, read from Languages/[name].[vi|en|ja].txt beside the program
    /// (UTF-8, one KEY=VALUE a line).
    /// </summary>
    public static class StringResources
    {
        #region variables
        private static readonly string[] _fileSuffixes = { "vi", "en", "ja" };
        private static Dictionary<string, string> _texts = new Dictionary<string, string>();
        #endregion

        #region properties
        public static LANGUAGE_ENUM CurLang { get; private set; } = LANGUAGE_ENUM.English;
        #endregion

        #region Action
        public static void SetLanguage(LANGUAGE_ENUM lang, string name)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", name + "." + _fileSuffixes[(int)lang] + ".txt");
            var texts = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    int index = line.IndexOf('=');
                    if (index > 0)
                    {
                        texts[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
                    }
                }
            }
            _texts = texts;
            CurLang = lang;
        }

        /// <summary>
        /// The text of the key in the current language, or the key itself when the file lacks it.
        /// </summary>
        public static string Find(string key)
        {
            return _texts.TryGetValue(key, out string text) ? text : key;
        }
        #endregion
    }
}
