/// <summary>
/// Two tween modes, Normal and Instant, with Normal as the zero default.
/// </summary>
public enum ETweenMode
{
    Normal,
    Instant
}
