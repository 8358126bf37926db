using System;

/// <summary>
/// The weight of each quest type.
/// </summary>
[Serializable]
public class TableQuestChance
{
    [Serializable]
    public class Entry
    {
        public EQuestType Type;
        public float Weight;
    }

    public Entry[] entries;

    public int Count { get { return entries.Length; } }

    public Entry this[int i] { get { return entries[i]; } }
}
