/// <summary>
/// The application's top state: boot, menu, a game being played, or its end.
/// </summary>
public class GameFsm
{
    public event GameEvent<EGameState> OnStateEnter;
    public event GameEvent<EGameState> OnStateExit;

    public EGameState CurrentState { get; private set; }

    public GameFsm()
    {
        CurrentState = EGameState.Boot;
    }

    public void ChangeState(EGameState state)
    {
        OnStateExit.SafeCall(CurrentState);
        CurrentState = state;
        OnStateEnter.SafeCall(state);
    }
}
