// Stand-in for the community PlayerPrefsX helper: an int array kept in PlayerPrefs as one string.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    /// <summary>An empty array when the key is unset.</summary>
    public static int[] GetIntArray(string key)
    {
        string stored = PlayerPrefs.GetString(key, "");
        return stored == "" ? new int[0] : stored.Split(',').Select(int.Parse).ToArray();
    }

    public static void SetIntArray(string key, int[] intArray) => PlayerPrefs.SetString(key, string.Join(",", intArray));
}
