/*
 * Keeps saved values in memory and in save.txt under the persistent data path, one key=value line
 * each. Reads go through Values, which loads the file lazily, and each SaveFile rewrites the whole
 * file from the cached dictionary. Ints and bools are stored as their text and parsed back on
 * read.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Saved game values, kept as key=value lines in a plain-text file under the persistent data
/// path, so the next start finds them.
/// </summary>
public static class SerializationManager
{
    static Dictionary<string, string> values;
    static string loadedPath;

    static string filePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.txt"); }
    }

    /// <summary>
    /// The file is read again whenever the persistent data path has changed.
    /// </summary>
    static Dictionary<string, string> Values()
    {
        // Comparing paths also covers the first call, when loadedPath is still null.
        if (loadedPath != filePath)
        {
            loadedPath = filePath;
            values = new Dictionary<string, string>();
            if (File.Exists(loadedPath))
            {
                foreach (var line in File.ReadAllLines(loadedPath))
                {
                    int split = line.IndexOf('=');
                    // Splits at the first '=', so a value may itself contain '='.
                    values[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
        }
        return values;
    }

    public static string ReadFileString(string key, string defaultValue)
    {
        string value;
        return Values().TryGetValue(key, out value) ? value : defaultValue;
    }

    public static int ReadFileInt(string key, int defaultValue)
    {
        // The default also goes through text, so a stored value that is not a number throws here.
        return int.Parse(ReadFileString(key, defaultValue.ToString()));
    }

    public static bool ReadFileBool(string key, bool defaultValue)
    {
        return bool.Parse(ReadFileString(key, defaultValue.ToString()));
    }

    public static void SaveFile(string key, string value)
    {
        // Calling Values first also sets loadedPath, which the write below uses.
        Values()[key] = value;
        Directory.CreateDirectory(Application.persistentDataPath);

        var lines = new List<string>();
        foreach (var pair in values)
        {
            lines.Add(pair.Key + "=" + pair.Value);
        }
        File.WriteAllLines(loadedPath, lines);
    }

    public static void SaveFile(string key, int value)
    {
        SaveFile(key, value.ToString());
    }

    public static void SaveFile(string key, bool value)
    {
        SaveFile(key, value.ToString());
    }
}
