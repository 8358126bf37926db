/// <summary>
/// Gameplay modes with explicit values; none use 2 or 3, and Continue sits at 1000.
/// </summary>
public enum EGameplayModeState
{
    Empty                   = 0,
    OneCharacter            = 1,
    Run                     = 4,
    Rain                    = 5,
    BossFight               = 6,
    Continue                = 1000,
}
