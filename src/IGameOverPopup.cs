/// <summary>
/// Contract for a game-over popup that reports permission, resets, and records use.
/// </summary>
public interface IGameOverPopup {
	bool IsAllowed { get; }
	void ResetState();
	void Used();
}
