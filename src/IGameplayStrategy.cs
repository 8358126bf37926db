/*
 * Contract for a pluggable gameplay mode: properties expose character positions, timer setup,
 * callbacks and which stage the round is waiting for, while methods receive lifecycle calls, round
 * flow, spawning and player input.
 */
using RewiredConsts;
using UnityEngine;

public interface IGameplayStrategy
{
    #region Public Properties
    CharacterPositions PlayerPositions { get; }
    TimerController.EMode TimerMode { get; }
    float TimerMax { get; }
    /// <summary>
    /// InputAllowed and Callbacks are the only members callers can set.
    /// </summary>
    bool InputAllowed { get; set; }
    bool WaitingForStart { get; }
    bool WaitingForAction { get; }
    bool WaitingForKiss { get; }
    bool WaitingForNew { get; }
    bool WaitingForGameOver { get; }
    GamePlayModeCallbacks Callbacks { get; set; }
    CharacterCtrl HeroOther { get; }
    #endregion

    #region Public Methods
    void PauseChanged(bool IsPaused);
    void Enter();
    void Exit();
    void Tick();
    void StartGame();
    void NextRound(bool isFirst);
    void SpawnCharacters(CharacterQueue queue);
    void GameOver();
    void Cleanup();
    void Tap();
    void SwipeCancelled();
    void Left();
    void Right();
    bool IsRightCorrect { get; }
    #endregion
}
