using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads a CSV table from Resources into a column-major dictionary: dic[column][rowKey].
/// </summary>
public class ExcelData
{
    /// <summary>
    /// The first line names the columns; each following non-empty line is one row, keyed by its
    /// first cell. Cells are split on ',' and hold no commas themselves; a leading byte-order mark
    /// and the '\r' of Windows line ends are dropped.
    /// </summary>
    public static void LoadExcelFormCSV(string name, out Dictionary<string, Dictionary<string, string>> dic)
    {
        dic = new Dictionary<string, Dictionary<string, string>>();
        string[] lines = Resources.Load<TextAsset>(name).text.TrimStart('\uFEFF').Split('\n');
        string[] columns = lines[0].TrimEnd('\r').Split(',');
        foreach (string column in columns)
        {
            dic[column] = new Dictionary<string, string>();
        }
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Length == 0)
            {
                continue;
            }
            string[] cells = line.Split(',');
            // A short row leaves its missing cells out, so DataCtrl's Change methods throw on it.
            for (int c = 0; c < columns.Length && c < cells.Length; c++)
            {
                dic[columns[c]][cells[0]] = cells[c];
            }
        }
    }
}
