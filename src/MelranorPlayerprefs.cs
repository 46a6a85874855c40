using UnityEngine;

/// <summary>
/// Keeps an int array in one PlayerPrefs string, comma-separated: {3, 5} is saved as "3,5".
/// </summary>
public static class MelranorPlayerprefs
{
    /// <summary>
    /// A missing key, or an empty string, reads as an empty array.
    /// </summary>
    public static int[] GetIntArray(string key)
    {
        string str = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(str))
        {
            return new int[0];
        }
        string[] items = str.Split(',');
        int[] array = new int[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            array[i] = int.Parse(items[i]);
        }
        return array;
    }

    public static void SetIntArray(string key, int[] array)
    {
        PlayerPrefs.SetString(key, string.Join(",", array));
    }
}
