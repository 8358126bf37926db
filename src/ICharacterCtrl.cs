using UnityEngine;
using DG.Tweening;

/// <summary>
/// This interface defines the way a character can behave.
/// Implement this in case we want to make more than one type of character controller.
/// </summary>
public interface ICharacterCtrl
{
    #region Public Methods
    void ActWalkIn();
    void ActWalkAway();
    void ActIdle();
    /// <summary>
    /// move is optional and defaults to true; walkAway must always be given.
    /// </summary>
    void ActHug(bool walkAway, bool move = true);
    void ActIgnore();
    void ActGameOver();
    #endregion
}
