using UnityEngine;
using Zenject;

/// <summary>
/// Spawns heroes and the boss from the one character prefab, with their settings, positions and
/// the screen's speed.
/// </summary>
public class CharacterMetaPool : MetaPoolPerType<CharacterPool, CharacterCtrl, CharacterSpawnContext>
{
    [SerializeField] private CharacterCtrlFrame prefab;

    [Inject] private RepoHeroesAll heroes;
    [Inject] private CharacterPartMetaPool poolParts;
    [Inject] private ScreenHelper screen;

    protected override void Awake()
    {
        base.Awake();
        RegisterPrefab(prefab, initialNum, grow, true);
    }

    public CharacterCtrl Spawn(QueueHeroId id, CharacterPositions positions)
    {
        return SpawnWith(heroes.Get(id.Hero), positions);
    }

    public CharacterCtrl SpawnBoss(CharacterPositions positions)
    {
        return SpawnWith(heroes.Boss, positions);
    }

    CharacterCtrl SpawnWith(CharacterSettings settings, CharacterPositions positions)
    {
        CharacterSpawnContext context = new CharacterSpawnContext
        {
            Settings = settings,
            Positions = positions,
            SpeedRatio = screen.SpeedScale,
            PoolParts = poolParts,
        };
        return GetAndAddPool<CharacterCtrlFrame>().Spawn(context);
    }
}
