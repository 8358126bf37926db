using System;

/// <summary>
/// The quest reset times, one per number of resets so far.
/// </summary>
[Serializable]
public class TableQuestCooldown
{
    [Serializable]
    public class Entry
    {
        public float Seconds;
    }

    public Entry[] entries;

    public int Count { get { return entries.Length; } }

    public Entry Get(int i)
    {
        return entries[i];
    }
}
