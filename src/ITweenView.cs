/// <summary>
/// View that tweens in or out, with or without delay, reporting IsTweening.
/// </summary>
public interface ITweenView
{

    #region Public Properties
    bool IsTweening { get; }
    #endregion

    #region Public Methods
    void TweenIn();
    void TweenOut();
    void TweenInWithoutDelay();
    void TweenOutWithoutDelay();
    #endregion
}
