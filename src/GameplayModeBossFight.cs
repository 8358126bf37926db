/*
 * Runs a tug-of-war minigame against a boss, where a single balance value, starting at 0.5, places
 * both fighters across the screen width and ends the fight at 0 (game over) or 1 (complete). Tap,
 * and Right, which forwards to it, opens a 0.1 second push during which Tick raises the balance
 * along the settings' difficulty curve. Outside a push the balance drains at 0.2 per second, and
 * while the tutorial is open a looping tutorial curve drives it instead. Enter fixes the clover
 * prize for the day, SpawnCharacters must supply the boss before a round is ticked, and Cleanup
 * returns the boss to the pool.
 */
using UnityEngine;
using Zenject;

public class GameplayModeBossFight : IGameplayStrategy
{
    [Inject] private Profile profile;
    [Inject] private Player player;
    [Inject] private Board board;
    [Inject] private CameraController cam;
    [Inject] private CharacterMetaPool poolCharacters;
    [Inject] private ScreenHelper scr;
    [Inject] private SynthPlayer synthPlayer;
    [Inject] private ModeFightSettings settingsPush;
    [Inject] private TimerController timer;
    [Inject] private TutorialController tutorial;
    [Inject] private ArrowKeysEvents arrowKeys;
    [Inject] private Difficulty difficulty;

    CharacterCtrl currentCharacter;
    /// <summary>
    /// Fraction of the screen width where the two fighters meet: 0 is the left edge and 1 the
    /// right. NextRound resets it to the middle.
    /// </summary>
    float balance = 0.5f;
    /// <summary>
    /// Seconds since the last Tap; the push ends once this reaches 0.1.
    /// </summary>
    float timeOn;
    /// <summary>
    /// Accumulated scaled tutorial time; only its fractional part is used, as a looping phase.
    /// </summary>
    float timeTutorial;
    bool isGameOver;
    /// <summary>
    /// Clover prize ceiling for the current day, read once in Enter and passed to GetClovers every
    /// tick.
    /// </summary>
    int maxClovers;

    public TimerController.EMode TimerMode { get { return TimerController.EMode.Normal; } }
    public float TimerMax { get { return difficulty.GetValue(DifficultyParam.EType.MinigameTime, player.Day.Value); } }

    public bool InputAllowed { get; set; }

    public bool WaitingForStart { get; private set; }
    public bool WaitingForAction { get; private set; }
    public bool WaitingForKiss { get; private set; }
    public bool WaitingForNew { get; private set; }
    public bool WaitingForGameOver { get; private set; }
    public GamePlayModeCallbacks Callbacks { get; set; }
    public CharacterPositions PlayerPositions { get { return board.SlotsFightLeft; } }
    public CharacterCtrl HeroOther { get { return currentCharacter; } }

    public void Enter()
    {
        WaitingForStart = true;
        isGameOver = false;
        maxClovers = (int)difficulty.GetValue(DifficultyParam.EType.MinigamePrize, player.Day.Value);
    }

    public void Exit()
    {
        Cleanup();
    }

    public void StartGame()
    {
        currentCharacter = null;
        NextRound(true);
        isGameOver = false;
    }

    public void NextRound(bool isFirst)
    {
        balance = 0.5f;
        WaitingForNew = true;
        WaitingForAction = false;
        WaitingForKiss = false;
        WaitingForGameOver = false;
        player.Character.FacingRight = true;
    }

    public void SpawnCharacters(CharacterQueue queue)
    {
        currentCharacter = poolCharacters.SpawnBoss(board.SlotsFightRight);
        currentCharacter.ActWalkIn();
    }

    public void GameOver()
    {
        isGameOver = true;
    }

    public void Tap()
    {
        timeOn = 0f;
        // While this is set, the controller's CalcIsInputAllowed reports false, so further taps
        // are ignored until Tick closes the 0.1 second push.
        WaitingForAction = true;

        if (player.Character)
            player.Character.ActWalkDummy();
        if (currentCharacter)
            currentCharacter.ActWalkDummy();

        if (tutorial.IsOpen)
            tutorial.Next();

        // Held down for the length of the push and released by Tick when the push ends.
        arrowKeys.PushIsDown.Value = true;
    }

    public void Left()
    {
    }

    public void Right()
    {
        Tap();
    }

    public void SwipeCancelled()
    {
    }

    public void Tick()
    {
        if (WaitingForStart && !tutorial.IsOpen)
        {
            GameEventEx.SafeCall(Callbacks.OnReady);
            WaitingForStart = false;
        }

        if (WaitingForNew)
        {
            // The boss is dereferenced here, so SpawnCharacters must have run before a round
            // starts. The whole tick waits until the boss reports ready.
            if (currentCharacter.IsReady)
            {
                player.Character.FacingRight = true;
                WaitingForNew = false;
            }
            else
            {
                return;
            }
        }

        if (WaitingForGameOver)
        {
            GameEventEx.SafeCall(Callbacks.OnGameOver);
            WaitingForGameOver = false;

            return;
        }

        if (tutorial.IsOpen)
        {
            timeTutorial += Time.deltaTime * settingsPush.TutorialSpeed;
            // Phase in [0, 1). The player's dummy walk fires near the loop's wrap point and the
            // boss's near its middle, so the two alternate as the tutorial curve swings back and
            // forth.
            float p = Mathf.Repeat(timeTutorial, 1f);

            if (p.Approx(0f, 0.05f) || p.Approx(1f, 0.05f))
                player.Character.ActWalkDummy();
            if (p.Approx(0.5f, 0.1f))
                currentCharacter.ActWalkDummy();

            balance = settingsPush.Tutorial.Evaluate(p);
        }
        else if (WaitingForAction)
        {
            // The gain per second comes from the difficulty curve evaluated at the current
            // balance, so how far a push moves depends on where the fight currently stands.
            balance += settingsPush.Difficulty.Evaluate(balance) * Time.deltaTime;
            timeOn += Time.deltaTime;
            if (timeOn >= 0.1f)
            {
                WaitingForAction = false;
                synthPlayer.Play(SynthIds.punchhug);
                arrowKeys.PushIsDown.Value = false;
            }
        }
        else
        {
            // Drain when not pushing: from 0.5 with no taps, balance reaches 0 after 2.5 seconds.
            balance -= 0.2f * Time.deltaTime;
        }

        if (board.Background.Value == null)
            return;

        // Example: a balance of 0.25 puts the meeting point a quarter of the screen width to the
        // right of the left edge, on the background's ground line.
        var center = new Vector2
        {
            x = scr.EdgeLeft + balance * scr.WidthUnits,
            y = board.Background.Value.GroundLevel,
        };
        // Half the gap between the fighters is 15 screen pixels scaled by the camera. The player
        // stands this far left of the meeting point and the boss this far right.
        var offset = new Vector2(15f * scr.Px * cam.PixelScale, 0f);

        player.Character.SetCustomPos(center - offset);

        if (currentCharacter && currentCharacter.IsSpawned)
            currentCharacter.SetCustomPos(center + offset);

        if (!isGameOver)
        {
            // The prize is recomputed every tick from the timer's normalized time, with maxClovers
            // as its limit.
            player.CloversInMinigame.Value = settingsPush.GetClovers(timer.TimeNormalized, maxClovers);

            // Both end checks run every tick until GameOver sets isGameOver. If the mode FSM
            // counts this as a minigame, the controller turns a game over into completion.
            if (balance <= 0f)
                Callbacks.OnGameOver();

            if (balance >= 1f)
                Callbacks.OnComplete();
        }
    }

    public void Cleanup()
    {
        // The boss is pooled only while it is still spawned, and then the reference is cleared.
        if (currentCharacter != null && currentCharacter.IsSpawned)
        {
            currentCharacter.PoolMe();
            currentCharacter = null;
        }
    }

    public void PauseChanged(bool IsPaused)
    {
    }

    public bool IsRightCorrect { get { return true; } }
}
