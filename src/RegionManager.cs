/*
 * Loads UI strings for one language from Language.csv beside the executable and looks them up by
 * key, falling back to the key itself. Error dialogs use these strings and also write to the
 * launcher log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;

namespace LauncherBase
{
    public class RegionManager
    {
        public static List<LocaleData> localeData = new List<LocaleData>();
        public static string fontFamily;

        public static void ParseLanguageCSV(int lang)
        {
            localeData.Clear();
            string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language.csv"), Encoding.UTF8);
            // Starts at 1 to skip the header row; column 0 is the key and column lang + 1 holds
            // language lang, so lang 0 reads column 1.
            for (int i = 1; i < lines.Length; i++)
            {
                // Plain comma split, so a text containing a comma is cut there; rows too short for
                // this language are skipped.
                string[] columns = lines[i].Split(',');
                if (columns.Length > lang + 1)
                {
                    localeData.Add(new LocaleData() { Key = columns[0], StrUI = columns[lang + 1] });
                }
            }
        }

        public static string GetString(string key)
        {
            LocaleData data = localeData.Find(d => d.Key == key);
            // An unknown key comes back as is, so a missing text shows a raw name such as
            // NO_CLIENT_FILE.
            return data != null ? data.StrUI : key;
        }

        public static void UpdateFontFamily(int lang)
        {
            // lang is unused; the font comes from whichever language ParseLanguageCSV loaded last.
            fontFamily = GetString("FONT_FAMILY");
        }

        public static void ErrorMessageBox(ERROR_TYPE type, int code = 0)
        {
            string message = GetString(type.ToString());
            if (code != 0)
            {
                // A code of 3 gives "text (3)"; zero adds nothing.
                message += " (" + code + ")";
            }
            LauncherConfig.WLog(message);
            MessageBox.Show(message, LauncherConfig.TITLE_NAME, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
