/*
 * Runs the main round of the game, in which one character walks in from the right and the player
 * chooses right to hug it or left to pass it by. The queue says whether the character is new.
 * Hugging a new character or passing a known one is correct, marks a stamp and starts the
 * walk-off; the opposite choice plays a game-over animation. Tick follows the characters'
 * animation flags and raises OnReady, OnHugged, OnWalkedAway and OnGameOver through the callbacks,
 * then waits for the next character once the current one is done.
 */
using UnityEngine;
using Zenject;

public class GameplayModeOneChar : IGameplayStrategy
{
    [Inject] private Player player;
    [Inject] private Board board;
    [Inject] private CharacterMetaPool poolCharacters;
    [Inject] private SynthPlayer synthPlayer;
    [Inject] private Difficulty difficulty;
    [Inject] private GameplayInput input;
    [Inject] private ScreenHelper screen;
    [Inject] private HeroChanger changer;
    [Inject] private CharacterQueue queue;

    CharacterCtrl currentCharacter;
    /// <summary>
    /// Queue entry of the character on screen, used for spawning, for the hero changer and for
    /// stamps.
    /// </summary>
    QueueHeroId currentCharacterQueueId = QueueHeroId.Incorrect;
    /// <summary>
    /// Whether the queue marked the current character as new, which decides which choice is
    /// correct.
    /// </summary>
    bool currentIsNew;

    public TimerController.EMode TimerMode { get { return TimerController.EMode.Normal; } }
    public float TimerMax
    {
        get
        {
            // The time limit depends on the round number, while the minigames read theirs by day.
            return difficulty.GetValue(DifficultyParam.EType.Time, player.Round.Value);
        }
    }

    public bool InputAllowed { get; set; }

    public bool WaitingForStart { get; private set; }
    public bool WaitingForAction { get; private set; }
    public bool WaitingForKiss { get; private set; }
    public bool WaitingForNew { get; private set; }
    public bool WaitingForGameOver { get; private set; }
    public GamePlayModeCallbacks Callbacks { get; set; }
    public CharacterPositions PlayerPositions { get { return board.SlotsLeft; } }
    public CharacterCtrl HeroOther { get { return currentCharacter; } }

    /// <summary>
    /// True only when a character exists, has finished arriving, and no step of the round is
    /// pending.
    /// </summary>
    public bool HeroIsReady
    {
        get
        {
            return currentCharacter != null
                && currentCharacter.IsReady
                && !WaitingForStart
                && !WaitingForNew
                && !WaitingForAction
                && !WaitingForKiss
                && !WaitingForGameOver;
        }
    }

    public void Enter()
    {
        WaitingForStart = true;
        // Stamps are cleared each time the mode is entered.
        queue.Stamps.Reset();
    }

    public void Exit()
    {
    }

    public void StartGame()
    {
        currentCharacter = null;

        NextRound(true);
    }

    public void NextRound(bool isFirst)
    {
        WaitingForNew           = true;
        WaitingForAction        = false;
        WaitingForKiss          = false;
        WaitingForGameOver      = false;

        // The first OnReady comes from Tick once the first character is ready. Later rounds raise
        // it here, provided callbacks are attached.
        if (!WaitingForStart && Callbacks != null)
        {
            GameEventEx.SafeCall(Callbacks.OnReady);
        }
    }

    public void SpawnCharacters(CharacterQueue _queue)
    {
        // Takes the next entry and its new flag from the queue, then spawns that character in the
        // right-hand slots.
        currentCharacterQueueId = _queue.Dequeue();
        currentIsNew            = _queue.GetCurrentIsNew();
        currentCharacter        = poolCharacters.Spawn(currentCharacterQueueId, board.SlotsRight);
        currentCharacter.ActWalkIn();
        changer.See(currentCharacterQueueId.Hero);
    }

    public void GameOver()
    {
    }

    public void Cleanup()
    {
        if (currentCharacter != null && currentCharacter.IsSpawned)
        {
            currentCharacter.ActWalkAway();
        }
    }

    public void Tap()
    {
    }

    public void Left()
    {
        if (player == null || player.Character == null || currentCharacter == null)
            return;
        
        player.Character.FacingRight = false;

        if (Callbacks != null)
        {
            GameEventEx.SafeCall(Callbacks.OnActed);
        }

        // Passing a new character is the wrong choice: its stamp goes gray and the round ends
        // through WaitingForGameOver.
        if (currentIsNew)
        {
            queue.Stamps.Add(currentCharacterQueueId, HeroStampQueue.EState.Gray);
            player.Character.ActGameOver();
            currentCharacter.ActHug(false, true);
            WaitingForGameOver = true;
        }
        else
        {
            // Passing a known character is correct: both walk away, and Tick waits for the
            // character to finish.
            queue.Stamps.Add(currentCharacterQueueId, HeroStampQueue.EState.Single);
            synthPlayer.Play(SynthIds.ignore);
            player.Character.ActWalkAway();
            currentCharacter.ActWalkAway();
            WaitingForAction   = true;
            WaitingForKiss     = true;
        }
    }

    public void Right()
    {
        if (player == null || player.Character == null || currentCharacter == null)
            return;

        player.Character.FacingRight = true;

        if (Callbacks != null)
        {
            GameEventEx.SafeCall(Callbacks.OnActed);
        }

        if (currentIsNew)
        {
            // Hugging a new character is correct: both play the hug, and Tick waits for the kiss
            // and then the walk-off.
            queue.Stamps.Add(currentCharacterQueueId, HeroStampQueue.EState.Single);
            player.Character.ActHug(true, true);
            currentCharacter.ActHug(true, true);
            WaitingForAction   = true;
            WaitingForKiss     = true;
        }
        else
        {
            // Hugging a known character is wrong: its existing stamp is changed rather than a new
            // one added, and the round ends.
            queue.Stamps.Change(currentCharacterQueueId, HeroStampQueue.EState.LeftRight);
            player.Character.ActHug(false, true);
            currentCharacter.ActGameOver();
            WaitingForGameOver = true;
        }
    }

    public void Tick()
    {
        if (WaitingForStart && currentCharacter.IsReady)
        {
            WaitingForStart = false;
            GameEventEx.SafeCall(Callbacks.OnReady);
        }

        if (WaitingForNew)
        {
            if (currentCharacter.IsReady)
            {
                player.Character.FacingRight = true;
                player.Character.ActIdle();
                WaitingForNew = false;
            }
            // Returns even on the tick the character becomes ready, so no other step runs in that
            // tick.
            return;
        }

        if (WaitingForKiss)
        {
            if (currentCharacter.IsKissed)
            {
                if (Callbacks != null)
                {
                    GameEventEx.SafeCall(Callbacks.OnHugged);
                }
                WaitingForKiss = false;
            }
        }
        
        if (WaitingForAction)
        {
            if (currentCharacter.IsDone)
            {
                WaitingForAction   = false;

                if (Callbacks != null)
                {
                    GameEventEx.SafeCall(Callbacks.OnWalkedAway);
                }
                
                // Starts the wait for the next character, which SpawnCharacters has to provide.
                WaitingForNew      = true;
            }
        }
        if (WaitingForGameOver)
        {
            GameEventEx.SafeCall(Callbacks.OnGameOver);
            WaitingForGameOver = false;
        }

        if (InputAllowed && input.IsSwiping)
        {
            // Converts the swipe distance from pixels to world units for the player's spring.
            player.Character.SpringDisplacement = input.SwipeSpring / screen.PxPerUnit;
        }
    }

    public void SwipeCancelled()
    {
        if (input && input.IsSwiping && player != null && player.Character)
        {
            player.Character.ResetSpring();
        }
    }

    public void PauseChanged(bool IsPaused)
    {
    }

    public bool IsRightCorrect { get { return currentIsNew; } }
}
