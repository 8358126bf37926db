/*
 * Builds a weighted table of gameplay modes from two parallel serialized arrays.
 */
using UnityEngine;

/// <summary>
/// The minigames and their weights; modes[i] has weights[i].
/// </summary>
public class RepoModeChance : ScriptableObject
{
    [SerializeField] private EGameplayModeState[] modes;
    [SerializeField] private float[] weights;

    private RandomTable<EGameplayModeState> table;

    public RandomTable<EGameplayModeState> GetRandomTable()
    {
        int seed = Random.Range(int.MinValue, int.MaxValue);
        // The same table object is cleared and returned on each call, so a table kept from an
        // earlier call changes too.
        if (table == null)
            table = new RandomTable<EGameplayModeState>(seed);
        else
            table.Clear(seed);

        for (int i = 0; i < modes.Length; i++)
        {
            // weights must be at least as long as modes, or this index throws.
            table.Add(modes[i], weights[i]);
        }

        return table;
    }
}
