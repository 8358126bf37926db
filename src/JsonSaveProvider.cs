/*
 * Stores each Savable as JSON text in a file named by its FileName plus ".json"; Load overwrites
 * the given object in place, so callers keep their instance.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Saves each Savable as JSON in its own file under Application.persistentDataPath.
/// </summary>
public class JsonSaveProvider : ISaveProvider
{
    public void Load(Savable profile)
    {
        // A missing file leaves the defaults.
        string path = GetPath(profile);
        if (File.Exists(path))
        {
            // Fields missing from the file keep their current values.
            JsonUtility.FromJsonOverwrite(File.ReadAllText(path), profile);
        }
    }

    public void Save(Savable profile)
    {
        // Creates the folder on the first save and does nothing if it already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(GetPath(profile), JsonUtility.ToJson(profile));
    }

    public void DeleteAll(string pattern)
    {
        if (!Directory.Exists(Application.persistentDataPath))
            return;

        // pattern is a file-name wildcard such as "*.json".
        foreach (string file in Directory.GetFiles(Application.persistentDataPath, pattern))
        {
            File.Delete(file);
        }
    }

    string GetPath(Savable profile)
    {
        return Path.Combine(Application.persistentDataPath, profile.FileName + ".json");
    }
}
