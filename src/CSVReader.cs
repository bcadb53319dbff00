/*
 * Loads a text asset from Resources by name and splits it into a grid of strings, one list per
 * line and one entry per tab-separated field. The constructor does all the work; if the asset is
 * not found, data stays null. Each field is cut at its first comma and its first carriage return.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads a text asset from Resources. Rows are split on lines and columns on tab.
/// </summary>
public class CSVReader
{
    List<List<string>> _data;
    string _text;

    public List<List<string>> data
    {
        get {return _data;}
    }

    public CSVReader(string assetName)
    {
        TextAsset asset = Resources.Load<TextAsset>(assetName);
        if (asset != null)
        {
            _text = asset.text;
            init();
        }
    }

    void init()
    {
        string[] rows = _text.Split('\n');
        _data = new List<List<string>>();
        for (int i = 0; i < rows.Length; i++)
        {
            string[] cols = rows[i].Split('\t');
            _data.Add(new List<string>());
            for (int j = 0; j < cols.Length; j++)
            {
                _data[i].Add(cols[j]);
                int ind;
                // Cutting at the last comma again and again stops at the first one, so the field
                // "12,5,x" becomes "12".
                while((ind = _data[i][j].LastIndexOf(",")) >= 0)
                {
                    _data[i][j] = _data[i][j].Substring(0, ind);
                }
                while ((ind = _data[i][j].LastIndexOf("\r")) >= 0)
                {
                    _data[i][j] = _data[i][j].Substring(0, ind);
                }
            }
        }
    }
}
