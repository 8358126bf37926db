/// <summary>
/// The possible parts that this character might have.
/// </summary>
public enum EPartTypes
{
    Legs            = 0,
    Body            = 1,
    ArmLeft         = 2,
    ArmRight        = 3,
    Held            = 4,
    Head            = 5,
    Hat             = 6,

    /// <summary>
    /// Parts fill 0 to 6 contiguously, so COUNT is seven; NONE (-1) lies outside that range.
    /// </summary>
    COUNT           = 7,
    NONE            = -1
}
