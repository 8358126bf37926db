using UnityEngine;

/// <summary>
/// Spawns heads and bodies from the one part prefab.
/// </summary>
public class CharacterPartMetaPool : MetaPoolPerType<CharacterPartPool, CharacterPartCtrl, CharacterPartSpawnContext>
{
    [SerializeField] private CharacterPartCtrl prefab;

    protected override void Awake()
    {
        base.Awake();
        RegisterPrefab(prefab, initialNum, grow, true);
    }

    /// <summary>
    /// No settings (a character without a head) gives no part.
    /// </summary>
    public CharacterPartCtrl Spawn(CharacterPartSettingsHeadFrame settings)
    {
        if (settings == null)
        {
            return null;
        }

        CharacterPartSpawnContext context = new CharacterPartSpawnContext { Settings = settings };
        return GetAndAddPool<CharacterPartCtrl>().Spawn(context);
    }
}
