using System;
using UnityEngine;

/// <summary>
/// The quest rank of each hero slot, 0..MaxRank.
/// </summary>
[Serializable]
public class ObservableRank
{
    public static readonly int MaxRank = 3;
    /// <summary>
    /// Hero slots; ids below it have a rank.
    /// </summary>
    public static readonly int Capacity = 16;

    [SerializeField] private int[] ranks = new int[Capacity];

    /// <summary>
    /// Ids outside the slots have rank 0.
    /// </summary>
    public int GetRank(HeroId hero)
    {
        int i = (int)hero;
        if (i < 0 || i >= ranks.Length)
            return 0;

        return ranks[i];
    }

    public void Promote(HeroId hero)
    {
        int i = (int)hero;
        if (i < 0 || i >= ranks.Length)
            return;

        ranks[i] = Mathf.Min(ranks[i] + 1, MaxRank);
    }
}
