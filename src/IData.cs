using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Base of the game's data tables. A table is one JSON text asset named after it, read through
/// BundleHotFix.ResourcesManager.GetConfigData (a downloaded bundle, else Resources). Its format
/// is one object of rows keyed by id, each row an object of cells as strings:
/// { "1": { "Name": "Coin", "Cost": "100" }, "2": { "Name": "Key", "Cost": "5" } }.
/// Ids run from 1; a table whose getters take another id (a model id, a unit id) is keyed by it.
/// </summary>
/// <typeparam name="T">The table class itself.</typeparam>
public class IData<T> : SingletonBase<T> where T : new()
{
    private string tableName;
    private Dictionary<string, object> rows = new Dictionary<string, object>();

    /// <summary>
    /// Reads and parses the table.
    /// </summary>
    protected void InitData(string tableName)
    {
        this.tableName = tableName;
        string json = BundleHotFix.ResourcesManager.Instance.GetConfigData(tableName);
        rows = (Dictionary<string, object>)Json.Deserialize(json);
    }

    /// <summary>
    /// The cell of the column in the row with this id. Null when the row has no such cell; null,
    /// with an error logged, when there is no such row.
    /// </summary>
    public string GetProperty(string column, int id)
    {
        Dictionary<string, object> row = GetRow(id);
        if (row == null)
        {
            Debug.LogError(tableName + " has no row " + id);
            return null;
        }

        object cell;
        if (!row.TryGetValue(column, out cell) || cell == null)
        {
            return null;
        }
        // Cells are strings; a number or bool written bare reads as its text.
        return cell as string ?? System.Convert.ToString(cell, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The number of rows.
    /// </summary>
    public int GetDataRow()
    {
        return rows.Count;
    }

    /// <summary>
    /// The id of the first row whose cell in the column equals the value, or -1 when none does.
    /// </summary>
    protected int FindId(string column, string value)
    {
        foreach (string key in rows.Keys)
        {
            int id = int.Parse(key);
            if (GetProperty(column, id) == value)
            {
                return id;
            }
        }
        return -1;
    }

    private Dictionary<string, object> GetRow(int id)
    {
        object row;
        if (!rows.TryGetValue(id.ToString(CultureInfo.InvariantCulture), out row))
        {
            return null;
        }
        return row as Dictionary<string, object>;
    }
}
