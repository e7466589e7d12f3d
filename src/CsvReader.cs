using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// Reads a config table exported as tab-separated text: one row a line, cells split by tabs. The
/// first headerLines rows (field name, type, comment) are skipped. A cell that starts with a quote
/// is quoted as Excel writes it ("" for a quote), so it may hold tabs and line breaks. Trailing
/// empty cells are kept, since the Cfg classes check the column count; lines without text are
/// skipped.
/// </summary>
public class CsvReader
{
    private readonly List<string[]> _rows = new List<string[]>();

    /// <summary>
    /// Loads the text asset at the address synchronously, as every Cfg Load reads right after.
    /// A missing table throws with its address.
    /// </summary>
    public void LoadText(string address, int headerLines)
    {
        var asset = Addressables.LoadAssetAsync<TextAsset>(address).WaitForCompletion();
        if (asset == null)
            throw new System.IO.FileNotFoundException("配置表不存在:" + address, address);
        _rows.Clear();
        var rows = Parse(asset.text.TrimStart('\uFEFF'));
        for (int i = headerLines; i < rows.Count; i++)
            _rows.Add(rows[i]);
    }

    public int GetRowCount()
    {
        return _rows.Count;
    }

    public string[] GetColValueArray(int row)
    {
        return _rows[row];
    }

    private static List<string[]> Parse(string text)
    {
        var rows = new List<string[]>();
        var row = new List<string>();
        var cell = new StringBuilder();
        int i = 0;
        while (i <= text.Length)
        {
            // A quoted cell runs to the closing quote; "" inside it is one quote.
            if (cell.Length == 0 && i < text.Length && text[i] == '"')
            {
                for (i++; i < text.Length; i++)
                {
                    if (text[i] != '"') cell.Append(text[i]);
                    else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
                    else { i++; break; }
                }
                continue;
            }
            char c = i < text.Length ? text[i] : '\n';
            i++;
            if (c == '\t')
            {
                row.Add(cell.ToString());
                cell.Clear();
            }
            else if (c == '\n')
            {
                row.Add(cell.ToString());
                cell.Clear();
                // A line with no text in any cell is no row.
                if (row.Exists(a => a.Trim().Length > 0))
                    rows.Add(row.ToArray());
                row.Clear();
            }
            else if (c != '\r')
            {
                cell.Append(c);
            }
        }
        return rows;
    }
}
