/// <summary>
/// Screen orientations, with None placed last at 2 rather than at zero.
/// </summary>
public enum EOrtientation
{
    Portrait            = 0,
    Landscape           = 1,
    None                = 2
}
