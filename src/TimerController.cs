using UnityEngine;
using Zenject;

/// <summary>
/// Counts the time of the current mode while gameplay runs unpaused, and raises OnTimeUp once when
/// it reaches the maximum.
/// </summary>
public class TimerController : ITickable
{
    public enum EMode
    {
        Normal,
        Increasing
    }

    [Inject] private GameFsm fsm;
    [Inject] private GameplayModeController controller;

    public event GameEvent OnTimeUp;

    float elapsed;
    float max;
    bool isUp;

    /// <summary>
    /// Elapsed time over the maximum, 0..1.
    /// </summary>
    public float TimeNormalized
    {
        get
        {
            if (max <= 0f)
                return 0f;
            return Mathf.Clamp01(elapsed / max);
        }
    }

    /// <summary>
    /// Normal counts down and Increasing fills up on screen; both count the same time here.
    /// </summary>
    public void SetupTimer(EMode mode, float max)
    {
        this.max = max;
        elapsed = 0f;
        isUp = false;
    }

    public void Tick()
    {
        if (isUp || max <= 0f)
            return;
        if (fsm.CurrentState != EGameState.Gameplay || controller.IsPaused)
            return;

        elapsed += Time.deltaTime;
        if (elapsed >= max)
        {
            elapsed = max;
            isUp = true;
            OnTimeUp.SafeCall();
        }
    }
}
