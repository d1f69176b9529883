// A replacement for the community script PlayerPrefsX, written from its callers in src/: arrays
// stored under a key, kept in the plain text file playerprefs.txt (one key a line, tab-separated).
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class PlayerPrefsX
{
    const string FileName = "playerprefs.txt";

    static Dictionary<string, string[]> Read() =>
        File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(f => f[0], f => f.Skip(1).ToArray())
            : new Dictionary<string, string[]>();

    /// <summary>A key never set gives an empty array.</summary>
    public static string[] GetStringArray(string key) => Read().TryGetValue(key, out string[] values) ? values : new string[0];

    public static int[] GetIntArray(string key) => GetStringArray(key).Select(int.Parse).ToArray();

    public static bool SetStringArray(string key, string[] stringArray)
    {
        Dictionary<string, string[]> prefs = Read();
        prefs[key] = stringArray;
        File.WriteAllLines(FileName, prefs.Select(p => string.Join("\t", p.Value.Prepend(p.Key))));
        return true;
    }

    public static bool SetIntArray(string key, int[] intArray) => SetStringArray(key, intArray.Select(i => i.ToString()).ToArray());
}
