/// <summary>
/// Heroes by number; Incorrect marks none, Empty the zero default.
/// </summary>
public enum HeroId
{
    Incorrect   = -1,
    Empty       = 0,
    Pippa       = 1,
}
