/// <summary>
/// Pool of one character part prefab.
/// </summary>
public class CharacterPartPool : BehaviourPoolCmp<CharacterPartCtrl, CharacterPartSpawnContext>
{
}
