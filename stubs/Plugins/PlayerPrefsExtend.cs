// Replacement of the outside script PlayerPrefsExtend, written from its caller: an int array kept in
// PlayerPrefs under a key, comma-separated.
using System.Linq;
using UnityEngine;

public class PlayerPrefsExtend
{
    // count entries of defaultValue when nothing is kept.
    public static int[] GetIntArray(string key, int defaultValue, int count)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return Enumerable.Repeat(defaultValue, count).ToArray();
        }
        return PlayerPrefs.GetString(key).Split(',').Select(int.Parse).ToArray();
    }
}
