using System;

/// <summary>
/// A hero built from a body and a head part.
/// </summary>
[Serializable]
public class CharacterSettingsFrame : CharacterSettings
{
    public CharacterPartSettingsBodyFrame Body;
    public CharacterPartSettingsHeadFrame Head;
}
