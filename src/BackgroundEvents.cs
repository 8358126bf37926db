/// <summary>
/// Raised when a new game starts, so the world scenery returns to its start.
/// </summary>
public class BackgroundEvents
{
    public event GameEvent OnReset;

    public void Reset()
    {
        OnReset.SafeCall();
    }
}
