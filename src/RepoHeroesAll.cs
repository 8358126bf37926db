using UnityEngine;

/// <summary>
/// Every hero, grouped by rarity, and the boss; a hero's HeroId is its index in the game.
/// </summary>
public sealed class RepoHeroesAll : ScriptableObject
{
    [SerializeField] private CharacterSettingsFrame boss;
    [SerializeField] private RepoHeroes[] repos;

    public CharacterSettings Boss
    {
        get { return boss; }
    }

    /// <summary>
    /// The highest HeroId + 1, so valid ids lie in (Empty, Count).
    /// </summary>
    public int Count
    {
        get
        {
            int max = 0;
            for (int r = 0; r < repos.Length; r++)
            {
                for (int i = 0; i < repos[r].Count; i++)
                {
                    max = Mathf.Max(max, (int)repos[r].GetByIndex(i).GlobalID);
                }
            }
            return max + 1;
        }
    }

    public CharacterSettings Get(HeroId id)
    {
        for (int r = 0; r < repos.Length; r++)
        {
            for (int i = 0; i < repos[r].Count; i++)
            {
                CharacterSettings settings = repos[r].GetByIndex(i);
                if (settings.GlobalID == id)
                {
                    return settings;
                }
            }
        }
        return null;
    }

    public RepoHeroes GetRepo(EHeroRarity rarity)
    {
        for (int r = 0; r < repos.Length; r++)
        {
            if (repos[r].Rarity == rarity)
            {
                return repos[r];
            }
        }
        return null;
    }
}
