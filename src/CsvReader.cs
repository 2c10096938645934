/*
 * Loads the "DataBase/DataBase" text asset once, on first use, into a static table. The first
 * comma-separated cell of each line is the key, and the remaining trimmed, non-empty cells are the
 * values. Each public getter calls Read if needed and then parses one row. GetIntData and
 * GetFloatData parse plain numbers. GetDatas splits each cell into a semicolon-separated int list,
 * and GetDic turns each cell into an "int;float" pair. Asking for a name that has no row throws
 * from the dictionary indexer.
 */
using System.Collections.Generic;
using UnityEngine;
public class CsvReader
{
    static Dictionary<string, List<string>> dataBase = new Dictionary<string, List<string>>();
    static bool isRead = false;

    static void Read()
    {
        TextAsset text = Resources.Load<TextAsset>("DataBase/DataBase");
        // Lines are split only on "\r\n", so the file must use CRLF line endings.
        var strs = text.text.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
        for (int i = 0; i < strs.Length; i++)
        {
            string str = strs[i];
            string[] data = str.Split(',');
            List<string> valueList = new List<string>();
            // Starting at index 1 skips the key cell, and dropping empty cells means trailing
            // commas add no values.
            for (int j = 1; j < data.Length; j++)
            {
                string value = data[j].Trim();
                if (value.Length == 0)
                {
                    continue;
                }
                valueList.Add(value);
            }
            string key = data[0].Trim();
            // Dictionary.Add throws on a repeated key, and isRead then stays false.
            dataBase.Add(key, valueList);
        }
        isRead = true;
    }

    /// <summary>
    /// 获取一行int数据
    /// </summary>
    public static int[] GetIntData(string name)
    {
        if (!isRead)
        {
            Read();
        }
        // The values keep the order of the row's non-empty cells.
        int[] values = new int[dataBase[name].Count];
        for (int j = 0; j < dataBase[name].Count; j++)
        {
            // int.Parse throws on any cell that is not an integer.
            values[j] = int.Parse(dataBase[name][j]);
        }
        return values;
    }

    /// <summary>
    /// 获取一行float数据
    /// </summary>
    public static float[] GetFloatData(string name)
    {
        if (!isRead)
        {
            Read();
        }
        float[] values = new float[dataBase[name].Count];
        for (int j = 0; j < dataBase[name].Count; j++)
        {
            // float.Parse uses the current culture, so the decimal separator in the file must
            // match it.
            values[j] = float.Parse(dataBase[name][j]);
        }
        return values;
    }

    /// <summary>
    /// 获取多行int数据
    /// </summary>
    public static int[][] GetDatas(string name)
    {
        if (!isRead)
        {
            Read();
        }
        List<string> valuesList = dataBase[name];
        int[][] values = new int[valuesList.Count][];
        for (int i = 0; i < valuesList.Count; i++)
        {
            List<string> list = new List<string>();
            // Example: the cell "3;5;" becomes {3, 5}, because the trailing empty part is skipped.
            string[] data = valuesList[i].Split(';');
            for (int j = 0; j < data.Length; j++)
            {
                string value = data[j].Trim();
                if (value.Length == 0)
                {
                    continue;
                }
                list.Add(value);
            }
            int[] _values = new int[list.Count];
            for (int j = 0; j < list.Count; j++)
            {
                _values[j] = int.Parse(list[j]);
            }
            values[i] = _values;
        }
        return values;
    }

    /// <summary>
    /// 获取一行int到float的映射数据
    /// </summary>
    public static Dictionary<int, float> GetDic(string name)
    {
        if (!isRead)
        {
            Read();
        }
        List<string> valuesList = dataBase[name];
        Dictionary<int, float> values = new Dictionary<int, float>();
        for (int i = 0; i < valuesList.Count; i++)
        {
            List<string> list = new List<string>();
            string[] data = valuesList[i].Split(';');
            for (int j = 0; j < data.Length; j++)
            {
                string value = data[j].Trim();
                if (value.Length == 0)
                {
                    continue;
                }
                list.Add(value);
            }

            // Each cell needs at least two parts. "2;0.6" maps 2 to 0.6, parts after the second
            // are ignored, and a repeated int key throws.
            values.Add(int.Parse(list[0]), float.Parse(list[1]));
        }
        return values;
    }
}
