/*
 * Runs a catching minigame in which the player walks left and right along the ground under clover
 * particles emitted by the rain generator. Enter turns on the generator, gives it a fresh random
 * seed, registers the player's rain collider for its particle trigger and spreads the day's clover
 * count evenly over the time limit. Tick emits the clovers on that schedule and moves the player
 * by the held side, clamped to the screen edges. Cleanup, also run by Exit, stops and clears the
 * particles and removes the collider.
 */
using System;
using UnityEngine;
using Zenject;

public class GameplayModeRain : IGameplayStrategy
{
    [Inject] private Profile profile;
    [Inject] private Player player;
    [Inject] private Board board;
    [Inject] private CameraController cam;
    [Inject] private ScreenHelper scr;
    [Inject] private SynthPlayer synthPlayer;
    [Inject] private CloverRainGenerator clovers;
    [Inject] private GameplayInput input;
    [Inject] private TutorialController tutorial;
    [Inject] private ArrowKeysEvents arrowKeys;
    [Inject] private Difficulty difficulty;

    CharacterCtrl pc;
    /// <summary>
    /// Movement speed in world units per second, before the screen speed scale. For HeldSide 1, a
    /// scale of 1 and a 0.02 second frame, the player moves 0.03 units.
    /// </summary>
    float speed = 1.5f;
    float edgeLeft;
    float edgeRight;
    /// <summary>
    /// Movement from the previous tick, which FlipX compares against to detect a change of
    /// direction.
    /// </summary>
    float xOld;
    /// <summary>
    /// Counts clovers emitted outside the tutorial; emission stops once this reaches
    /// spawnCounterMax.
    /// </summary>
    int spawnCounter;
    int spawnCounterMax;
    float spawnTimer;
    float spawnTimerMax;

    DG.Tweening.TweenCallback center_OnComplete_Handler;

    public TimerController.EMode TimerMode { get { return TimerController.EMode.Increasing; } }
    public float TimerMax { get { return difficulty.GetValue(DifficultyParam.EType.MinigameTime, player.Day.Value); } }

    public bool InputAllowed { get; set; }

    public bool WaitingForStart { get; private set; }
    public bool WaitingForAction { get; private set; }
    public bool WaitingForKiss { get; private set; }
    public bool WaitingForNew { get; private set; }
    public bool WaitingForGameOver { get; private set; }
    public GamePlayModeCallbacks Callbacks { get; set; }
    public CharacterPositions PlayerPositions { get { return board.SlotsCenter; } }
    public CharacterCtrl HeroOther { get { return null; } }

    public void Enter()
    {
        WaitingForStart = true;
        pc          = player.Character;

        clovers.gameObject.SetActive(true);
        clovers.Particles.randomSeed = (uint)UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        clovers.Pause(false);
        clovers.Particles.trigger.SetCollider(0, player.Character.ColliderRainRef);

        spawnCounter    = 0;
        spawnCounterMax = (int) difficulty.GetValue(DifficultyParam.EType.MinigamePrize, player.Day.Value);
        // Two seconds are kept off the time limit. Example: a limit of 20 and a prize of 6 give 3
        // second gaps, and because the timer starts full, clovers fall at 0, 3, 6, 9, 12 and 15
        // seconds.
        spawnTimerMax   = (TimerMax - 2f) / spawnCounterMax;
        spawnTimer      = spawnTimerMax;
        // Walking bounds sit 10 screen pixels in from each edge, scaled by the camera.
        edgeLeft        = scr.EdgeLeft  + 10f * scr.Px * cam.PixelScale;
        edgeRight       = scr.EdgeRight - 10f * scr.Px * cam.PixelScale;
        xOld = 0f;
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
        WaitingForNew           = false;
        WaitingForAction        = false;
        WaitingForKiss          = false;
        WaitingForGameOver      = false;
        player.Character.FacingRight = true;
    }

    public void SpawnCharacters(CharacterQueue queue)
    {
    }

    public void GameOver()
    {
    }

    public void Tap()
    {
    }

    public void Left()
    {
    }

    public void Right()
    {
    }

    public void SwipeCancelled()
    {
    }

    public void Tick()
    {
        spawnTimer += Time.deltaTime;
        if (spawnCounter < spawnCounterMax && spawnTimer >= spawnTimerMax)
        {
            spawnTimer -= spawnTimerMax;

            // Clovers emitted while the tutorial is open do not count toward the prize total.
            if (!tutorial.IsOpen)
                spawnCounter++;

            clovers.Particles.Emit(1);
        }

        // While the character reports IsMoving, the rest of the tick is skipped, but emission
        // above still runs.
        if (pc.IsMoving)
            return;

        if (WaitingForStart && !tutorial.IsOpen)
        {
            Callbacks.OnReady();
            WaitingForStart = false;
        }

        // Uses unscaled time, so steering speed does not follow Time.timeScale.
        float x = speed * Time.unscaledDeltaTime * input.HeldSide * scr.SpeedScale;
        FlipX(x);

        if (Mathf.Abs(x) > 0f && tutorial.IsOpen)
            tutorial.Next();

        Vector2 pos = pc.Tr.localPosition;
        pos.x += x;

        if (pos.x < edgeLeft)
            pos.x = edgeLeft;
        if (pos.x > edgeRight)
            pos.x = edgeRight;

        pc.SetCustomPos(pos);
    }

    public void Cleanup()
    {
        clovers.Particles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        clovers.Particles.trigger.SetCollider(0, null);
        pc = null;
    }

    public void PauseChanged(bool IsPaused)
    {
        clovers.Pause(IsPaused);
    }

    public bool IsRightCorrect { get { return true; } }
    
    void FlipX(float x)
    {
        // Acts only when the movement's sign, with a 0.001 dead zone, differs from the previous
        // tick's: on starting, stopping or reversing.
        if (MathEx.SignI(x, 0.001f) != MathEx.SignI(xOld, 0.001f))
        {
            if (x < 0f)
            {
                pc.FacingRight = false;
                arrowKeys.LeftIsDown.Value = true;
                arrowKeys.RightIsDown.Value = false;
            }
            else if (x > 0f)
            {
                pc.FacingRight = true;
                arrowKeys.RightIsDown.Value = true;
                arrowKeys.LeftIsDown.Value = false;
            }
            if (x.Approx(0f))
            {
                arrowKeys.LeftIsDown.Value = false;
                arrowKeys.RightIsDown.Value = false;
            }

            pc.ActWalkDummy();

            // The jump sound plays when starting or reversing, not when stopping.
            if (!x.Approx(0f))
                synthPlayer.Play(SynthIds.jump);
        }
        xOld = x;
    }
}
