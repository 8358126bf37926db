/// <summary>
/// What a character needs when it leaves the pool: who it is, where it walks, how fast, and where
/// its parts come from.
/// </summary>
public struct CharacterSpawnContext : ISpawnContext
{
    public CharacterSettings Settings;
    public CharacterPositions Positions;
    public float SpeedRatio;
    public CharacterPartMetaPool PoolParts;
}
