using Zenject;

/// <summary>
/// Carries the gameplay flow through GameplayModeController's public calls: a new game, the rounds
/// of the main mode, the day's end with a minigame, Continue and the next day, and game over.
/// </summary>
public class GameplayModeFsm : IInitializable
{
    [Inject] private GameFsm fsm;
    [Inject] private GameplayModeController controller;
    [Inject] private QuestCtrl quest;
    [Inject] private Player player;
    [Inject] private Profile profile;
    [Inject] private CharacterQueue queue;
    [Inject] private CharacterMetaPool poolCharacters;
    [Inject] private Board board;
    [Inject] private BackgroundEvents backgroundEvents;
    [Inject] private WorldLoader worlds;
    [Inject] private TimerController timer;
    [Inject] private GameplayInput input;

    public EGameplayModeState CurrentState { get; private set; }

    public bool IsMinigame(EGameplayModeState state)
    {
        return state == EGameplayModeState.Run
            || state == EGameplayModeState.Rain
            || state == EGameplayModeState.BossFight;
    }

    public void Initialize()
    {
        fsm.OnStateEnter += Fsm_OnStateEnter;
        controller.OnWalkedAway += Controller_OnWalkedAway;
        controller.OnGameOver += Controller_OnGameOver;
        controller.OnComplete += Controller_OnComplete;
        timer.OnTimeUp += Timer_OnTimeUp;
        input.OnSpell += Input_OnSpell;

        // Booting ends once every service is initialized.
        fsm.ChangeState(EGameState.Menu);
    }

    public void ChangeState(EGameplayModeState state)
    {
        // The controller still sees the old state while it leaves it, so a minigame banks its
        // clovers.
        controller.ModeTransition(CurrentState, state);
        CurrentState = state;
        quest.ModeHack = state;
    }

    void Fsm_OnStateEnter(EGameState state)
    {
        if (state == EGameState.Menu)
        {
            quest.CheckQuestsReset();
        }
        else if (state == EGameState.Gameplay)
        {
            StartGame();
        }
    }

    void StartGame()
    {
        poolCharacters.RecycleAllPools();
        player.ResetState();
        queue.Reset();
        backgroundEvents.Reset();

        player.Character = poolCharacters.Spawn(new QueueHeroId((HeroId)profile.CharacterSelectedId.Value), board.SlotsLeft);
        player.Character.IsPlayer = true;

        worlds.ShuffleWorlds();
        worlds.Load(0);

        ChangeState(EGameplayModeState.OneCharacter);
        controller.ResetState();
        controller.SpawnCharacters(queue);
        controller.SetupTimer(timer);
    }

    void StartRound(EGameplayModeState state)
    {
        ChangeState(state);
        controller.NextRound();
        controller.SpawnCharacters(queue);
        controller.SetupTimer(timer);
    }

    void Controller_OnWalkedAway()
    {
        controller.NextRound();
        controller.SpawnCharacters(queue);
    }

    void Controller_OnGameOver()
    {
        controller.GameOver();
        fsm.ChangeState(EGameState.GameOver);
    }

    void Controller_OnComplete()
    {
        if (IsMinigame(CurrentState))
        {
            StartRound(EGameplayModeState.Continue);
        }
        else if (CurrentState == EGameplayModeState.Continue)
        {
            // Worlds are shuffled per game; day n plays world n - 1.
            WorldSettings world = worlds.GetWorldSettings(player.Day.Value);
            player.NewDay(world.Name);
            worlds.Load(player.Day.Value - 1);
            StartRound(EGameplayModeState.OneCharacter);
        }
    }

    void Timer_OnTimeUp()
    {
        if (CurrentState == EGameplayModeState.OneCharacter)
        {
            // The day ends: the character on stage leaves and a minigame starts.
            controller.Cleanup();
            StartRound(controller.GetRandomMinigame());
        }
        else if (IsMinigame(CurrentState))
        {
            controller.ForceComplete();
        }
    }

    void Input_OnSpell()
    {
        if (fsm.CurrentState == EGameState.Gameplay && CurrentState == EGameplayModeState.OneCharacter)
        {
            player.UseHelp();
        }
    }
}
