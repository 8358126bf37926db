/// <summary>
/// Lists the game's top-level states, from boot through menu, gameplay and game over.
/// </summary>
public enum EGameState
{
    Unknown,
    Boot,
    Menu,
    Gameplay,
    GameOver
}
