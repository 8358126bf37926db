using System;
using UnityEngine;

/// <summary>
/// How likely each rarity is as a quest's target hero, as a weight curve over rank + level.
/// </summary>
public class RepoHeroRarity : ScriptableObject
{
    [Serializable]
    public class Entry
    {
        public EHeroRarity Rarity;
        public AnimationCurve Weight;
    }

    [SerializeField] private Entry[] rarities;

    private RepoHeroesAll heroes;
    private RandomTable<RepoHeroes> table;

    /// <summary>
    /// Seeded by rank and level, so the same quest level picks the same rarity; rarities without
    /// heroes are left out.
    /// </summary>
    public RandomTable<RepoHeroes> GetQuestTargetTable(int rank, int level)
    {
        if (heroes == null)
            heroes = Resources.Load<RepoHeroesAll>("RepoHeroesAll");

        int seed = rank * 1000 + level;
        if (table == null)
            table = new RandomTable<RepoHeroes>(seed);
        else
            table.Clear(seed);

        for (int i = 0; i < rarities.Length; i++)
        {
            RepoHeroes repo = heroes.GetRepo(rarities[i].Rarity);
            float weight = rarities[i].Weight.Evaluate(rank + level);
            if (repo != null && repo.Count > 0 && weight > 0f)
                table.Add(repo, weight);
        }

        return table;
    }
}
