/*
 * Loads localized strings from CSV text into per-language tables and answers lookups by language
 * and key. GetFiles reads every matching file under a folder as UTF-8. ReadCSV(string[]) then
 * rebuilds the table from those texts, and it must run before any lookup because the dictionary is
 * only created there. In each CSV, the first row names languages from the second column on, and
 * each later row gives a key in column one followed by its text for each language. The static
 * ReadCSV splits CSV the same way but returns every cell in one flat list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class UniLocalization {
    /// <summary>
    /// Maps a language name to its key-to-text table; it stays null until ReadCSV(string[]) has
    /// run.
    /// </summary>
    private Dictionary<string, UniLocalizationTextData> textData;

    public UniLocalization() {
    }

    public static string keyError {
        get {
            return "...";
        }
    }

    /// <summary>
    /// A new list is built on each call, so changing it leaves the table untouched.
    /// </summary>
    public List<string> languages {
        get {
            return (new List<string>(textData.Keys));
        }
    }

    /// <summary>
    /// An unknown language is logged and reported as false rather than throwing.
    /// </summary>
    public bool ContainsKey(string language, string key) {
        if (!textData.ContainsKey(language)) {
            Debug.Log("---Languages Error!---");
            return false;
        }
        return textData[language].ContainsKey(key);
    }

    /// <summary>
    /// An unknown language yields an error marker, while a known language with a missing key yields
    /// an empty string from the inner GetText.
    /// </summary>
    public string GetText(string language, string key) {
        if (!textData.ContainsKey(language)) {
            return "---Languages Error!---";
        }
        return textData[language].GetText(key);
    }

    /// <summary>
    /// Returns null for an unknown language; the order follows the inner dictionary's enumeration.
    /// </summary>
    public string[] GetTexts(string language) {
        if (!textData.ContainsKey(language)) {
            return null;
        }
        return textData[language].GetTexts();
    }

    public string[] GetKeys(string language) {
        if (!textData.ContainsKey(language)) {
            return null;
        }
        return textData[language].GetKeys();
    }

    /// <summary>
    /// Subfolders are searched too, and each entry of the result lines up with the found file path
    /// at the same index.
    /// </summary>
    public string[] GetFiles(string path, string extension = "*.csv") {
        string[] files = Directory.GetFiles(path, extension, SearchOption.AllDirectories);
        string[] texts = new string[files.Length];

        for(int i = 0; i < texts.Length; i++) {
            Debug.Log(files[i]);
            // 文字化け対策にUTF-8で強制変換
            texts[i] = CustomUtility.ReadText(files[i], System.Text.Encoding.UTF8);
        }

        return texts;
    }

    /// <summary>
    /// Replacing the dictionary discards earlier data, and the texts are merged in order, so for a
    /// key repeated across files in one language the first text read wins.
    /// </summary>
    public void ReadCSV(string[] texts) {
        textData = new Dictionary<string, UniLocalizationTextData>();
        foreach(string text in texts) {
            _ReadCSV(text);
        }
    }

    /// <summary>
    /// The line regex matches one physical line at a time, so a quoted cell that holds a line break
    /// has to be rejoined below.
    /// </summary>
    private void _ReadCSV(string text) {
        text = text.Trim('\r', '\n');

        // 行分割用の正規表現(文字列中の改行、「"」で囲まれたカンマは無視している)をコンパイル
        System.Text.RegularExpressions.Regex rgxSplt = new System.Text.RegularExpressions.Regex("^.*(?:\\n|$)", System.Text.RegularExpressions.RegexOptions.Multiline);
        // セル分割用の正規表現(「"」で囲まれたカンマは無視している)をコンパイル
        System.Text.RegularExpressions.Regex rgxSplt2 = new System.Text.RegularExpressions.Regex("\\s*(\"(?:[^\"]|\"\")*\"|[^,]*)\\s*,");
        System.Text.RegularExpressions.Match match = rgxSplt.Match(text);

        int c = 0;
        int j;
        List<string> keys = new List<string>();

        while(match.Success) {
            string line = match.Value;
            // Lines are joined while the quote count is odd; for example `k,"a` has one quote, so
            // the next line `b",c` is appended, giving two quotes and ending the loop. If the text
            // runs out first, an error is logged and the partial line is used.
            while(CountString(line, "\"") % 2 == 1) {
                match = match.NextMatch();
                if(!match.Success) {
                    Debug.LogError("不正なCSV");
                    break;
                }
                line += match.Value;
            }
            line = line.TrimEnd('\r', '\n');
            // The cell regex needs a trailing comma, so appending one lets it capture the last
            // cell as well.
            line += ",";
            System.Text.RegularExpressions.Match fieldMatch = rgxSplt2.Match(line);
            j = 0;
            string key = string.Empty;
            while(fieldMatch.Success) {
                string field = fieldMatch.Groups[1].Value;
                field = field.Trim();
                // Strips the surrounding quotes and turns doubled quotes into single ones, so
                // `"say ""hi"""` becomes `say "hi"`.
                if(field.StartsWith("\"") && field.EndsWith("\"")) {
                    field = field.Substring(1, field.Length - 2);
                    field = field.Replace("\"\"", "\"");
                }
                // c counts rows and j counts columns. In row 0, columns from 1 on are language
                // names, and keys[j - 1] later maps column j back to its language. A repeated
                // language name reuses its existing table.
                if(c == 0 && j != 0) {
                    keys.Add(field);
                    if(!textData.ContainsKey(field)) {
                        textData.Add(field, new UniLocalizationTextData(field));
                    }
                } else if(c > 0 && j == 0) {
                    key = field;
                } else if(c > 0 && j > 0) {
                    string language = keys[j - 1];
                    // When a key repeats within one language, the first text is kept.
                    if(!textData[language].textData.ContainsKey(key)) {
                        textData[language].textData.Add(key, field);
                    }
                }

                fieldMatch = fieldMatch.NextMatch();
                j++;
            }
            match = match.NextMatch();
            c++;
        }
    }

    /// <summary>
    /// The search restarts one character past each hit, so for a one-character pattern such as a
    /// quote this is a plain count.
    /// </summary>
    private static int CountString(string text, string find) {
        int n = 0;
        for(int index = text.IndexOf(find) ; index > -1 ; index = text.IndexOf(find, index + 1)) {
            n++;
        }
        return n;
    }

    /*
     多言語ローカライズ用。
     */
    private class UniLocalizationTextData {
        public string language;
        /// <summary>
        /// Holds the key-to-text pairs for one language; _ReadCSV fills it directly.
        /// </summary>
        public Dictionary<string, string> textData;

        public UniLocalizationTextData(string language) {
            this.language = language;
            textData = new Dictionary<string, string>();
        }

        public bool ContainsKey(string key) {
            return textData.ContainsKey(key);
        }

        public string GetText(string key) {
            if(!textData.ContainsKey(key)) {
                    return string.Empty;
                }
                return textData[key];
            }

            public string[] GetTexts() {
                string[] texts = new string[textData.Count];
                textData.Values.CopyTo(texts, 0);
                return texts;
            }

            public string[] GetKeys() {
                string[] keys = new string[textData.Count];
                textData.Keys.CopyTo(keys, 0);
                return keys;
            }
        }

        /// <summary>
        /// Uses the same line joining and unquoting as _ReadCSV but treats no row as a header, so
        /// "a,b\nc" gives [a, b, c]. An unclosed quote ends the joining without any log message.
        /// </summary>
        public static List<string> ReadCSV(string text) {
            List<string> result = new List<string>();
            text = text.Trim('\r', '\n');

            // 行分割用の正規表現(文字列中の改行、「"」で囲まれたカンマは無視している)をコンパイル
            System.Text.RegularExpressions.Regex rgxSplt = new System.Text.RegularExpressions.Regex("^.*(?:\\n|$)", System.Text.RegularExpressions.RegexOptions.Multiline);
            // セル分割用の正規表現(「"」で囲まれたカンマは無視している)をコンパイル
            System.Text.RegularExpressions.Regex rgxSplt2 = new System.Text.RegularExpressions.Regex("\\s*(\"(?:[^\"]|\"\")*\"|[^,]*)\\s*,");
            for(System.Text.RegularExpressions.Match match = rgxSplt.Match(text) ; match.Success ; match = match.NextMatch()) {
                string line = match.Value;
                while(CountString(line, "\"") % 2 == 1) {
                    match = match.NextMatch();
                    if(!match.Success) {
                        break;
                    }
                    line += match.Value;
                }
                line = line.TrimEnd('\r', '\n');
                line += ",";
                List<string> fields = new List<string>();
                for(System.Text.RegularExpressions.Match fieldMatch = rgxSplt2.Match(line) ; fieldMatch.Success ; fieldMatch = fieldMatch.NextMatch()) {
                    string field = fieldMatch.Groups[1].Value;
                    field = field.Trim();
                    if(field.StartsWith("\"") && field.EndsWith("\"")) {
                        field = field.Substring(1, field.Length - 2);
                        field = field.Replace("\"\"", "\"");
                    }
                    fields.Add(field);
                }
                result.AddRange(fields);
            }
            return result;
        }
    }
