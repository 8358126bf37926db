using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

/// <summary>
/// Run minigame: the world scrolls past the player, who picks up clovers on the ground and jumps
/// over obstacles. Running into an obstacle ends the minigame.
/// </summary>
public class GameplayModeRun : IGameplayStrategy
{
    [Inject] private Player player;
    [Inject] private Board board;
    [Inject] private CameraController cam;
    [Inject] private ScreenHelper scr;
    [Inject] private SynthPlayer synthPlayer;
    [Inject] private TutorialController tutorial;
    [Inject] private ArrowKeysEvents arrowKeys;
    [Inject] private Difficulty difficulty;

    /// <summary>
    /// A pickup is only data: its world x and what it is.
    /// </summary>
    struct Pickup
    {
        public float X;
        public EPickupType Type;
    }

    List<Pickup> pickups = new List<Pickup>();
    List<EPickupType> spawnOrder = new List<EPickupType>();

    CharacterCtrl pc;
    /// <summary>
    /// World units per second at 16:9; scaled by the screen so crossing it takes the same time.
    /// </summary>
    float baseSpeed = 4f;
    float jumpTime = 0.3f;
    float speed;
    float jumpHeight;
    Vector2 groundPos;
    bool isJumping;
    bool isGameOver;
    int spawnCounter;
    float spawnTimer;
    float spawnTimerMax;

    TweenCallback jumpTop_Handler;
    TweenCallback jumpLanded_Handler;

    public TimerController.EMode TimerMode { get { return TimerController.EMode.Increasing; } }
    public float TimerMax { get { return difficulty.GetValue(DifficultyParam.EType.MinigameTime, player.Day.Value); } }

    public bool InputAllowed { get; set; }

    public bool WaitingForStart { get; private set; }
    public bool WaitingForAction { get; private set; }
    public bool WaitingForKiss { get; private set; }
    public bool WaitingForNew { get; private set; }
    public bool WaitingForGameOver { get; private set; }
    public GamePlayModeCallbacks Callbacks { get; set; }
    public CharacterPositions PlayerPositions { get { return board.SlotsLeft; } }
    public CharacterCtrl HeroOther { get { return null; } }

    public void Enter()
    {
        WaitingForStart = true;
        isGameOver = false;
        isJumping = false;
        pc = player.Character;

        if (jumpTop_Handler == null)
        {
            jumpTop_Handler = Jump_OnTop;
            jumpLanded_Handler = Jump_OnLanded;
        }

        speed = baseSpeed * scr.SpeedScale;
        jumpHeight = 40f * scr.Px * cam.PixelScale;

        // The prize's clovers and a third as many obstacles (at least one), in random order.
        int prize = (int)difficulty.GetValue(DifficultyParam.EType.MinigamePrize, player.Day.Value);
        int obstacles = Mathf.Max(1, prize / 3);
        spawnOrder.Clear();
        for (int i = 0; i < prize; i++)
            spawnOrder.Add(EPickupType.Clover);
        for (int i = 0; i < obstacles; i++)
            spawnOrder.Add(EPickupType.Obstacle);
        spawnOrder.Shuffle();

        // Pickups are spread over the minigame time minus the time one needs to reach the player,
        // at least a second apart so there is room to land between two obstacles.
        float travelTime = (scr.EdgeRight - board.SlotsLeft.Stand.x) / speed;
        spawnTimerMax = Mathf.Max(1f, (TimerMax - travelTime) / spawnOrder.Count);
        // Starting at the maximum makes the first pickup come on the first Tick.
        spawnTimer = spawnTimerMax;
        spawnCounter = 0;
        pickups.Clear();
    }

    public void Exit()
    {
        Cleanup();
    }

    public void StartGame()
    {
        NextRound(true);
    }

    public void NextRound(bool isFirst)
    {
        WaitingForNew = false;
        WaitingForAction = false;
        WaitingForKiss = false;
        WaitingForGameOver = false;
        player.Character.FacingRight = true;
    }

    public void SpawnCharacters(CharacterQueue queue)
    {
    }

    public void GameOver()
    {
        isGameOver = true;
    }

    public void Tap()
    {
        Jump();
    }

    public void Left()
    {
    }

    public void Right()
    {
        Jump();
    }

    public void SwipeCancelled()
    {
    }

    public void Tick()
    {
        float step = speed * Time.deltaTime;

        Background background = board.Background.Value;
        if (background != null && !background.Parallax.IsMoving)
            background.Parallax.MoveImmediate(step);

        spawnTimer += Time.deltaTime;
        if (spawnCounter < spawnOrder.Count && spawnTimer >= spawnTimerMax)
        {
            spawnTimer -= spawnTimerMax;

            Pickup pickup;
            pickup.X = scr.EdgeRight;
            pickup.Type = spawnOrder[spawnCounter];
            pickups.Add(pickup);

            // Pickups sent during the tutorial do not count, so the tutorial can run indefinitely.
            if (!tutorial.IsOpen)
                spawnCounter++;
        }

        if (MovePickups(step))
            return;

        if (pc.IsMoving)
            return;

        if (WaitingForStart && !tutorial.IsOpen)
        {
            GameEventEx.SafeCall(Callbacks.OnReady);
            WaitingForStart = false;
            pc.ActWalkDummy();
        }
    }

    /// <summary>
    /// Moves the pickups left and settles those that reached the player. Returns true when an
    /// obstacle ended the minigame (the callback may already have cleaned this mode up).
    /// </summary>
    bool MovePickups(float step)
    {
        float playerX = pc.Tr.position.x;

        for (int i = pickups.Count - 1; i >= 0; i--)
        {
            Pickup pickup = pickups[i];
            pickup.X -= step;
            if (pickup.X > playerX)
            {
                pickups[i] = pickup;
                continue;
            }

            pickups.RemoveAt(i);

            // In the air, the player passes over both kinds; while the tutorial is open nothing
            // counts.
            if (isJumping || isGameOver || tutorial.IsOpen)
                continue;

            if (pickup.Type == EPickupType.Clover)
            {
                player.CloversInMinigame.Value += 1;
            }
            else if (pickup.Type == EPickupType.Obstacle && Callbacks != null)
            {
                isGameOver = true;
                Callbacks.OnGameOver();
                return true;
            }
        }
        return false;
    }

    void Jump()
    {
        if (pc == null || isJumping || isGameOver || pc.IsMoving)
            return;

        if (tutorial.IsOpen)
            tutorial.Next();

        isJumping = true;
        arrowKeys.PushIsDown.Value = true;
        synthPlayer.Play(SynthIds.jump);

        groundPos = pc.Tr.localPosition;
        pc.TweenToCustomPos(groundPos + new Vector2(0f, jumpHeight), jumpTime, 0f, jumpTop_Handler);
    }

    void Jump_OnTop()
    {
        if (pc == null)
            return;
        pc.TweenToCustomPos(groundPos, jumpTime, 0f, jumpLanded_Handler);
    }

    void Jump_OnLanded()
    {
        isJumping = false;
        arrowKeys.PushIsDown.Value = false;
    }

    public void Cleanup()
    {
        // A jump cut short puts the player back on the ground.
        if (pc != null && isJumping)
        {
            pc.TweenAbortCustomPos();
            pc.SetCustomPos(groundPos);
        }
        isJumping = false;
        pickups.Clear();
        pc = null;
    }

    public void PauseChanged(bool IsPaused)
    {
    }

    public bool IsRightCorrect { get { return true; } }
}
