/*
 * Asset holding the quest tables: objective weights, reset cooldowns, per-rank value multipliers
 * and prizes. Rank lookups are clamped to 0 through MaxRank - 1, and cooldown lookups to the table
 * length.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "RepoQuests", menuName = "ValraFen/RepoQuests")]
public sealed class RepoQuests : ScriptableObject {

	[SerializeField]
    private TableQuestChance chance;
    [SerializeField]
    private TableQuestCooldown resetTimes;
    [SerializeField]
    private TableFloats levelMultipliers;
    [SerializeField]
    private TableFloats prize;

    private RandomTable<EQuestType> table;
    
    /// <summary>
    /// Reuses one table and reseeds it on each call. Entries with zero or negative weight are left
    /// out, so they can never be drawn.
    /// </summary>
    public RandomTable<EQuestType> GetTypeTable(int seed) {
        if(table == null) {
			table = new RandomTable<EQuestType>(seed);
		} else {
			table.Clear(seed);
		}
        
        for(int i = 0; i < chance.Count; ++i) {
            if(chance[i].Weight > 0) {
                table.Add(chance[i].Type, chance[i].Weight);
            }
        }

        return table;
    }

    public float LevelMultiplier(int rank) {
        // Clamping means rank MaxRank uses the same entry as MaxRank - 1.
        return levelMultipliers.Get(Mathf.Clamp(rank, 0, ObservableRank.MaxRank - 1));
    }

    public int GetPrize(int rank) {
        return (int)prize.Get(Mathf.Clamp(rank, 0, ObservableRank.MaxRank - 1));
    }

    public float GetResetTime(int level) {
        // Reset counts past the last entry keep using the last cooldown.
        return resetTimes.Get(Mathf.Clamp(level, 0, resetTimes.Count - 1)).Seconds;
    }
}
