/*
 * Holds the hero settings of one rarity as a serialized list and exposes their count and access by
 * index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The heroes of one rarity.
/// </summary>
[Serializable]
public class RepoHeroes
{
    [SerializeField] private EHeroRarity rarity;
    [SerializeField] private List<CharacterSettingsFrame> heroes;

    public EHeroRarity Rarity
    {
        get { return rarity; }
    }

    public int Count
    {
        get { return heroes.Count; }
    }

    public CharacterSettings GetByIndex(int index)
    {
        // The index must be in 0..Count-1, or the list indexer throws.
        return heroes[index];
    }
}
