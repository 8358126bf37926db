using System;

/// <summary>
/// A hero's identity; a settings entry without an id or a name is not usable.
/// </summary>
[Serializable]
public class CharacterSettings
{
    public HeroId GlobalID;
    public string Name;

    public bool IsValid
    {
        get { return GlobalID > HeroId.Empty && !string.IsNullOrEmpty(Name); }
    }

    public override string ToString()
    {
        return string.Format("{0} ({1})", Name, (int)GlobalID);
    }
}
