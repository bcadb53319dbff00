using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from the Localization table in Resources: a key, then the English and the Russian
/// text. Russian systems get the Russian column, all others the English one.
/// </summary>
public static class Localization
{
    private static List<List<string>> _table;

    public static string getText(string key)
    {
        if (_table == null)
        {
            _table = new CSVReader("Localization").data;
        }

        var column = Application.systemLanguage == SystemLanguage.Russian ? 2 : 1;
        foreach (var row in _table)
        {
            if (row[0] == key && row.Count > column)
            {
                return row[column];
            }
        }

        return key;
    }
}
