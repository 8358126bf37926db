/// <summary>
/// The head or body settings a part is spawned with.
/// </summary>
public struct CharacterPartSpawnContext : ISpawnContext
{
    public CharacterPartSettingsHeadFrame Settings;
}
