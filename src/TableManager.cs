/*
 * GetLoadedTable builds a table the first time a name is asked for and caches it under that name,
 * so later calls return the same object. ReadRows splits a text asset on CR and LF, dropping empty
 * lines, and then splits each line on tabs. TableBase<T> turns each row into one record keyed by
 * its id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads each data table from Resources/Table once and keeps it.
/// </summary>
public class TableManager
{
    public static readonly TableManager instance = new TableManager();

    private readonly Dictionary<string, TableBase> m_tables = new Dictionary<string, TableBase>();

    public T GetLoadedTable<T>(string p_name) where T : TableBase, new()
    {
        if (!m_tables.TryGetValue(p_name, out TableBase table))
        {
            table = new T();
            // ReadRows is lazy, and the table is cached only after every row has been added. If a
            // row throws, nothing is stored, and the next call reads the file again.
            foreach (string[] row in ReadRows("Table/" + p_name))
            {
                table.AddRow(row);
            }
            m_tables[p_name] = table;
        }
        // Asking for a cached name with a different table type makes this cast throw.
        return (T)table;
    }

    /// <summary>
    /// The tab-separated rows of a text file under Resources.
    /// </summary>
    public static IEnumerable<string[]> ReadRows(string p_path)
    {
        foreach (string line in Resources.Load<TextAsset>(p_path).text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            yield return line.Split('\t');
        }
    }
}

public abstract class TableBase
{
    public abstract void AddRow(string[] p_row);
}

/// <summary>
/// One row per id: id, name, desc.
/// </summary>
public class TableBase<T> : TableBase where T : TableData, new()
{
    public Dictionary<int, T> dicTableData = new Dictionary<int, T>();

    public override void AddRow(string[] p_row)
    {
        // A row needs at least three columns and an integer first column, and a later row with the
        // same id replaces the earlier one. For example, "1001\tSword\tSharp" gives id 1001, name
        // Sword and desc Sharp.
        T data = new T { id = int.Parse(p_row[0]), name = p_row[1], desc = p_row[2] };
        dicTableData[data.id] = data;
    }
}

public class TableData
{
    public int id;
    public string name;
    public string desc;
}

public class WeaponData : TableData
{
}

public class ItemData : TableData
{
}

public class WeaponTable : TableBase<WeaponData>
{
}

public class ItemTable : TableBase<ItemData>
{
}
