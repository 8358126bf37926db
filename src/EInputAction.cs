/// <summary>
/// Possible inputs that the controller can accept.
/// </summary>
public enum EInputAction
{
    /// <summary>
    /// None is zero, so a default EInputAction means no action.
    /// </summary>
    None                = 0,
    Left                = 1,
    Right               = 2,
    Tap                 = 3,
    Auto                = 4
}
