/// <summary>
/// Pool of one character prefab.
/// </summary>
public class CharacterPool : BehaviourPoolCmp<CharacterCtrl, CharacterSpawnContext>
{
}
