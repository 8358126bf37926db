/// <summary>
/// The events a gameplay strategy raises; the controller subscribes to them and the modes invoke
/// them directly.
/// </summary>
public class GamePlayModeCallbacks
{
    public GameEvent OnReady;
    public GameEvent OnActed;
    public GameEvent OnHugged;
    public GameEvent OnWalkedAway;
    public GameEvent OnGameOver;
    public GameEvent OnComplete;
}
