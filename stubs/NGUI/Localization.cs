// Stand-in for NGUI's static Localization: texts by key from the game's CSV text asset
// "Localization" (first line "KEY,<language>,<language>...", then "key,text,text..."; a text
// holding a comma, quote or line break is wrapped in double quotes with inner quotes doubled).
// The table is read once through Resources.Load and kept; it is read again only after the
// language changes. A missing key gives the key itself.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private const string DefaultLanguage = "English";
    private const string AssetName = "Localization";

    private static string currentLanguage = DefaultLanguage;
    private static Dictionary<string, string> table;

    /// <summary>
    /// The language whose column is used. Setting a language the file has selects it; an unknown
    /// one falls back to English (the getter then says "English").
    /// </summary>
    public static string language
    {
        get { return currentLanguage; }
        set
        {
            string wanted = string.IsNullOrEmpty(value) ? DefaultLanguage : value;
            if (wanted == currentLanguage && table != null)
            {
                return;
            }
            table = null;
            List<List<string>> rows = ReadRows();
            if (rows == null || ColumnOf(rows, wanted) < 0)
            {
                wanted = DefaultLanguage;
            }
            currentLanguage = wanted;
            if (rows != null)
            {
                table = BuildTable(rows, currentLanguage);
            }
        }
    }

    /// <summary>
    /// The text for key in the current language (the English one if that cell is empty), or key
    /// itself when the key is unknown.
    /// </summary>
    public static string Get(string key)
    {
        if (key == null)
        {
            return null;
        }
        if (table == null)
        {
            List<List<string>> rows = ReadRows();
            if (rows == null)
            {
                return key;
            }
            table = BuildTable(rows, currentLanguage);
        }
        string text;
        return table.TryGetValue(key, out text) ? text : key;
    }

    private static List<List<string>> ReadRows()
    {
        TextAsset asset = Resources.Load(AssetName, typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            return null;
        }
        return ParseCsv(asset.text);
    }

    private static int ColumnOf(List<List<string>> rows, string languageName)
    {
        if (rows.Count == 0)
        {
            return -1;
        }
        List<string> header = rows[0];
        for (int i = 1; i < header.Count; i++)
        {
            if (header[i].Trim() == languageName)
            {
                return i;
            }
        }
        return -1;
    }

    private static Dictionary<string, string> BuildTable(List<List<string>> rows, string languageName)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        int column = ColumnOf(rows, languageName);
        int english = ColumnOf(rows, DefaultLanguage);
        if (english < 0)
        {
            english = 1;
        }
        if (column < 0)
        {
            column = english;
        }
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.Count == 0 || row[0].Length == 0)
            {
                continue;
            }
            string text = column < row.Count ? row[column] : "";
            if (text.Length == 0 && english < row.Count)
            {
                text = row[english];
            }
            result[row[0]] = text;
        }
        return result;
    }

    /// <summary>
    /// Splits CSV text into rows of fields: commas separate fields, line ends separate rows
    /// except inside double quotes, and "" inside quotes is one quote. Blank lines are skipped.
    /// </summary>
    private static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        bool rowHasContent = false;
        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i += 2;
                        continue;
                    }
                    quoted = false;
                }
                else
                {
                    field.Append(c);
                }
                i++;
                continue;
            }
            if (c == '"')
            {
                quoted = true;
                rowHasContent = true;
            }
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Length = 0;
                rowHasContent = true;
            }
            else if (c == '\r' || c == '\n')
            {
                if (rowHasContent || field.Length > 0)
                {
                    row.Add(field.ToString());
                    rows.Add(row);
                }
                row = new List<string>();
                field.Length = 0;
                rowHasContent = false;
            }
            else
            {
                field.Append(c);
                rowHasContent = true;
            }
            i++;
        }
        if (rowHasContent || field.Length > 0)
        {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
