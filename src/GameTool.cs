/*
 * Static helpers over Unity and string parsing: a random integer between two bounds given in
 * either order, forced garbage collection with unloading of unused assets, semicolon splitting,
 * PlayerPrefs reads and number parsing.
 */
using UnityEngine;

public class GameTool
{
    public static int GetRandomInt(int num1, int num2)
    {
        if (num1 < num2)
        {
            // Integer Random.Range excludes its upper bound, so GetRandomInt(5, 2) returns 2, 3 or
            // 4, and equal arguments return that value.
            return Random.Range(num1, num2);
        }
        return Random.Range(num2, num1);
    }
    public static void ClearMemory()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }
    public static string[] Division(string str)
    {
        return str.Split(';');
    }

    public static bool HasKey(string KeyName)
    {
        return PlayerPrefs.HasKey(KeyName);
    }
    public static int GetInt(string KeyName)
    {
        return PlayerPrefs.GetInt(KeyName);
    }

    /// <summary>
    /// 获取整型
    /// </summary>
    public static int IntNum(string key)
    {
        // int.Parse throws on empty, non-numeric or overflowing text.
        return int.Parse(key);
    }

    /// <summary>
    /// 获取浮点型
    /// </summary>
    public static float FloatNum(string key)
    {
        return float.Parse(key);
    }
}
