// Stand-in for NGUI's Localization: texts from the Resources CSV "Localization" (KEY,English,French,...), language kept in PlayerPrefs "Language".
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static string[] mLanguages;
    static Dictionary<string, string[]> mTexts;

    public static string language
    {
        get { return PlayerPrefs.GetString("Language", "English"); }
        set { PlayerPrefs.SetString("Language", value); }
    }

    // The text in the current language (when the file has its column), else the English one, else the key itself.
    // Missing keys go unreported: NGUI warns about them only in the editor.
    public static string Get(string key, bool warnIfMissing = true)
    {
        string[] row;
        if (key == null || !Texts.TryGetValue(key, out row)) return key;
        string text = Cell(row, Column(language));
        if (string.IsNullOrEmpty(text)) text = Cell(row, Column("English"));
        return string.IsNullOrEmpty(text) ? key : text;
    }

    public static bool Exists(string key) { return key != null && Texts.ContainsKey(key); }

    static string Cell(string[] row, int i) { return i >= 0 && i < row.Length ? row[i] : null; }

    static int Column(string name)
    {
        return Array.FindIndex(mLanguages, l => string.Equals(l, name, StringComparison.OrdinalIgnoreCase));
    }

    // Read on first use; rows by key, cells in the header's language order.
    static Dictionary<string, string[]> Texts
    {
        get
        {
            if (mTexts != null) return mTexts;
            TextAsset file = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
            List<string[]> rows = Parse(file == null ? "" : file.text);
            Dictionary<string, string[]> texts = new Dictionary<string, string[]>();
            mLanguages = rows.Count > 0 ? rows[0][1..] : new string[0];
            for (int i = 1; i < rows.Count; i++)
                if (rows[i][0].Length > 0) texts[rows[i][0]] = rows[i][1..];
            if (file != null) mTexts = texts;
            return texts;
        }
    }

    // CSV rows: cells split by commas; a quoted cell may hold commas, line breaks and doubled quotes.
    static List<string[]> Parse(string s)
    {
        List<string[]> rows = new List<string[]>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i <= s.Length; i++)
        {
            char c = i < s.Length ? s[i] : '\n';
            if (quoted)
            {
                if (c != '"') cell.Append(c);
                else if (i + 1 < s.Length && s[i + 1] == '"') cell.Append(s[++i]);
                else quoted = false;
                continue;
            }
            if (c == '"') quoted = true;
            else if (c == ',' || c == '\n')
            {
                row.Add(cell.ToString().TrimEnd('\r'));
                cell.Clear();
                if (c == ',') continue;
                if (row.Count > 1 || row[0].Length > 0) rows.Add(row.ToArray());
                row.Clear();
            }
            else cell.Append(c);
        }
        return rows;
    }
}
