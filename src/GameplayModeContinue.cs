/*
 * Fills the gap between other modes with a short pause. It takes no input and spawns nobody, and
 * after half a second of ticking it reports completion to the controller.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class GameplayModeContinue : IGameplayStrategy
{
    [Inject] private Board board;

    TweenCallback center_OnComplete_Handler;
    /// <summary>
    /// Seconds ticked since Enter. Enter sets it back to zero, so each entry waits the full half
    /// second.
    /// </summary>
    float timer;

    public TimerController.EMode TimerMode { get { return TimerController.EMode.Normal; } }
    /// <summary>
    /// A very long limit, so the mode ends through Tick after 0.5 seconds rather than through the
    /// timer.
    /// </summary>
    public float TimerMax { get { return 99999f; } }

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
        WaitingForNew = false;
        WaitingForAction = false;
        WaitingForKiss = false;
        WaitingForGameOver = false;

        timer = 0f;
    }

    public void Exit()
    {
    }

    public void StartGame()
    {
    }

    public void NextRound(bool isFirst)
    {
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
        // Once the delay has passed, OnComplete is raised on every tick, not just once.
        timer += Time.deltaTime;

        // small delay before continuing
        if (timer >= 0.5f)
            Callbacks.OnComplete();
    }

    public void Cleanup()
    {
    }

    public void PauseChanged(bool IsPaused)
    {
    }

    public bool IsRightCorrect { get { return true; } }
}
