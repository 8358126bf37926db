/*
 * Owns the active gameplay rule set. ModeTransition picks one IGameplayStrategy per mode state,
 * attaches the single shared callbacks object to it and calls Enter, and LateTick updates its
 * input permission and ticks it while the game FSM is in Gameplay. Input events are subscribed
 * only between entering and leaving the Gameplay state, and they reach the strategy unless input
 * is disallowed. The strategy's callbacks come back through the Rule_ handlers, which update the
 * player and re-raise them as this class's public events; in a minigame, a game over is turned
 * into completion.
 */
using Rewired;
using UnityEngine;
using Zenject;

public class GameplayModeController : IInitializable, ILateTickable
{
    /// <summary>
    /// The boss or character facing the player in the current strategy. LateTick pushes a new value
    /// only when it changes.
    /// </summary>
    public Observable<CharacterCtrl> HeroOther = new Observable<CharacterCtrl>(default(CharacterCtrl));

    [Inject] private GameplayModeOneChar rulesOneChar;
    [Inject] private GameplayModeBossFight modeBossFight;
    [Inject] private GameplayModeRun modeRun;
    [Inject] private GameplayModeRain modeRain;
    [Inject] private GameplayModeContinue modeContinue;

    [Inject] private GameFsm fsm;
    [Inject] private GameplayModeFsm mode;

    [Inject] private Player player;
    [Inject] private Board board;
    [Inject] private TutorialController tutorial;
    [Inject] private GameplayInput input;
    [Inject] private SynthPlayer synthPlayer;
    [Inject] private RepoModeChance minigames;
    [Inject] private ArrowKeysEvents arrowKeys;
    [Inject] private QuestCtrl quest;
    [Inject] private CharacterQueue queue;

    IGameplayStrategy rulesCurrent;
    GamePlayModeCallbacks callbacks;
    bool isPaused;
    /// <summary>
    /// Minigame returned by the previous GetRandomMinigame call, kept so the same one is not picked
    /// twice in a row.
    /// </summary>
    EGameplayModeState last;

    public event GameEvent OnReady;
    public event GameEvent OnActed;
    public event GameEvent OnHugged;
    public event GameEvent OnWalkedAway;
    public event GameEvent OnGameOver;
    public event GameEvent OnComplete;

    /// <summary>
    /// Recomputed every LateTick and stored in the strategy's InputAllowed. Outside Run mode, a
    /// moving or tweening parallax background blocks input. Any waiting flag except WaitingForStart
    /// also blocks it, so input stays closed while a strategy plays out an action.
    /// </summary>
    public bool CalcIsInputAllowed
    {
        get
        {
            if (board == null)
                return false;
            if (board.Background.Value == null)
                return false;
            if (mode.CurrentState != EGameplayModeState.Run)
            {
                if (board.Background.Value.Parallax.IsMoving)
                    return false;
                if (board.Background.Value.Parallax.IsTweening)
                    return false;
            }
            if (rulesCurrent == null)
                return false;
            if (IsPaused)
                return false;
            if (quest.IsOpen)
                return false;
            
            return !rulesCurrent.WaitingForAction
                && !rulesCurrent.WaitingForGameOver
                && !rulesCurrent.WaitingForKiss
                && !rulesCurrent.WaitingForNew;
        }
    }
    /// <summary>
    /// Reads the value LateTick stored, so input events see the permission computed on the last
    /// late tick.
    /// </summary>
    bool IgnoreInput { get { return rulesCurrent == null || !rulesCurrent.InputAllowed || quest.IsOpen; } }

    public bool IsPaused
    {
        get { return isPaused; }
        // Forwarded so a strategy can pause its own effects, such as the rain mode's particles.
        set
        {
            isPaused = value;

            if (rulesCurrent != null)
                rulesCurrent.PauseChanged(isPaused);
        }
    }
    public bool IsMinigame { get { return mode.IsMinigame(mode.CurrentState); } }
    public bool IsRightCorrect { get { if (rulesCurrent == null) return false; return rulesCurrent.IsRightCorrect; } }
    public CharacterPositions PlayerPositions { get { return rulesCurrent.PlayerPositions; } }

    public void Initialize()
    {
        fsm.OnStateEnter += Fsm_OnStateEnter;
        fsm.OnStateExit += Fsm_OnStateExit;

        // Built once here and reused for every strategy that becomes current.
        callbacks = new GamePlayModeCallbacks();
        callbacks.OnReady += Rule_OnReady;
        callbacks.OnActed += Rule_OnActed;
        callbacks.OnHugged += Rule_OnHugged;
        callbacks.OnWalkedAway += Rule_OnWalkedAway;
        callbacks.OnGameOver += Rule_OnGameOver;
        callbacks.OnComplete += Rule_OnComplete;
    }

    void Fsm_OnStateEnter(EGameState state)
    {
        if (state != EGameState.Gameplay)
            return;

        input.OnLeft += Input_OnLeft;
        input.OnRight += Input_OnRight;
        input.OnTap += Input_OnTap;
        input.OnSwipeCanceled += Input_OnSwipeCanceled;

        IsPaused = false;
    }

    void Fsm_OnStateExit(EGameState state)
    {
        if (state != EGameState.Gameplay)
            return;

        // Detaching the callbacks stops the strategy from raising events after gameplay is left.
        if (rulesCurrent != null)
            rulesCurrent.Callbacks = null;

        input.OnLeft -= Input_OnLeft;
        input.OnRight -= Input_OnRight;
        input.OnTap -= Input_OnTap;
        input.OnSwipeCanceled -= Input_OnSwipeCanceled;
    }

    public void GameOver()
    {
        if (rulesCurrent != null)
            rulesCurrent.GameOver();
    }

    public void Cleanup()
    {
        if (rulesCurrent != null)
        {
            rulesCurrent.Cleanup();

            // A player who is still spawned is put back on the current strategy's positions and
            // walks in facing right.
            if (player.Character != null && player.Character.IsSpawned)
            {
                player.Character.ChangePositions(rulesCurrent.PlayerPositions);
                player.Character.ActWalkIn();
                player.Character.FacingRight = true;
            }
        }
    }

    public void ModeTransition(EGameplayModeState stateOld, EGameplayModeState stateNew)
    {
        if (rulesCurrent != null)
        {
            // Clovers earned in the minigame are added to the picked total before the counter is
            // zeroed below for the new mode.
            rulesCurrent.Exit();
            rulesCurrent.Callbacks = null; 
            
            if (IsMinigame)
                player.CloversPicked.Value += player.CloversInMinigame.Value;
        }

        // Empty, or an unknown state, gives null. LateTick then does nothing and input stays
        // blocked until the next transition.
        rulesCurrent = GetStateImpl(stateNew);
        player.CloversInMinigame.Value = 0;

        if (rulesCurrent != null)
        {
            rulesCurrent.Callbacks = callbacks;
            rulesCurrent.Enter();
            player.Character.ChangePositions(rulesCurrent.PlayerPositions);
            player.Character.FacingRight = true;
        }

        // Clears the arrow key states left over from the previous mode.
        arrowKeys.ResetAll();
    }

    void ILateTickable.LateTick()
    {
        if (rulesCurrent == null)
            return;

        // Updated before the pause check, so the permission stays current while paused even though
        // Tick is skipped.
        rulesCurrent.InputAllowed = CalcIsInputAllowed;

        if (IsPaused)
            return;

        if (fsm.CurrentState == EGameState.Gameplay)
            rulesCurrent.Tick();
        if (rulesCurrent.HeroOther != HeroOther.Value)
            HeroOther.Value = rulesCurrent.HeroOther;
    }

    void Input_OnLeft()
    {
        if (IgnoreInput)
            return;

        // While the tutorial is open, a swipe in the wrong direction only snaps the player's
        // spring back and is not passed to the rules. Left is the wrong move when IsRightCorrect
        // is true.
        if (tutorial.IsOpen && IsRightCorrect)
        {
            player.Character.ResetSpring();
            return;
        }

        rulesCurrent.Left();
    }

    void Input_OnRight()
    {
        if (IgnoreInput)
            return;

        // Mirror of Input_OnLeft: in the tutorial, Right is rejected when right is not the correct
        // move.
        if (tutorial.IsOpen && !IsRightCorrect)
        {
            player.Character.ResetSpring();
            return;
        }

        rulesCurrent.Right();
    }

    void Input_OnTap()
    {
        if (IgnoreInput)
            return;

        rulesCurrent.Tap();
    }

    void Input_OnSwipeCanceled()
    {
        if (IgnoreInput)
            return;
        if (rulesCurrent != null)
            rulesCurrent.SwipeCancelled();
    }

    void Rule_OnReady()
    {
        GameEventEx.SafeCall(OnReady);
    }

    void Rule_OnActed()
    {
        player.Acted();
        GameEventEx.SafeCall(OnActed);
    }

    void Rule_OnHugged()
    {
        // The hug is credited to the hero most recently taken from the queue.
        QueueHeroId id = queue.GetLast();
        player.HuggedSomeone(id);
        GameEventEx.SafeCall(OnHugged);
        synthPlayer.Play(SynthIds.hug);
    }

    void Rule_OnWalkedAway()
    {
        GameEventEx.SafeCall(OnWalkedAway);
    }

    void Rule_OnGameOver()
    {
        // Losing a minigame still ends it as a completion, with its own sound, instead of raising
        // OnGameOver.
        if (IsMinigame)
        {
            ForceComplete();
        }
        else
        {
            GameEventEx.SafeCall(OnGameOver);
        }
    }

    void Rule_OnComplete()
    {
        GameEventEx.SafeCall(OnComplete);
    }

    IGameplayStrategy GetStateImpl(EGameplayModeState state)
    {
        switch (state)
        {
            case EGameplayModeState.OneCharacter:
                return rulesOneChar;
            
            case EGameplayModeState.BossFight:
                return modeBossFight;
            
            case EGameplayModeState.Run:
                return modeRun;
            
            case EGameplayModeState.Rain:
                return modeRain;

            case EGameplayModeState.Continue:
                return modeContinue;

            case EGameplayModeState.Empty:
                return null;

            default:
                Debug.LogErrorFormat("Unknown State: {0}", state);
                return null;
        }
    }

    public void ResetState()
    {
        // Restarts the one-character rules, whichever strategy is current.
        rulesOneChar.StartGame();
    }

    public void NextRound()
    {
        if (rulesCurrent != null)
            rulesCurrent.NextRound(false);
    }

    public void SetupTimer(TimerController timer)
    {
        if (rulesCurrent != null)
            timer.SetupTimer(rulesCurrent.TimerMode, rulesCurrent.TimerMax);
    }

    public void SpawnCharacters(CharacterQueue queue)
    {
        if (rulesCurrent != null)
            rulesCurrent.SpawnCharacters(queue);
    }

    public EGameplayModeState GetRandomMinigame()
    {
        const int attempts = 1000;

        EGameplayModeState next = EGameplayModeState.Empty;
        RandomTable<EGameplayModeState> minigame = minigames.GetRandomTable(); 

        // Counts down from 1000 to 0 inclusive, so there are at most 1001 draws. If every draw
        // matches the last minigame, for example when the table holds only that one, the repeat is
        // returned anyway.
        for (int attempt = attempts; attempt >= 0; attempt--)
        {
            next = minigame.Get();

            if (next != last)
                break;
        }

        last = next;
        return next;
    }

    public void ForceComplete()
    {
        synthPlayer.Play(SynthIds.gameovermini);
        GameEventEx.SafeCall(OnComplete);
    }

    public void ForceGameOver()
    {
        // Goes through the same minigame check as a game over raised by a strategy.
        Rule_OnGameOver();
    }
}
