/// <summary>
/// Five node directions, staying put or moving up, down, left or right.
/// </summary>
public enum ENodeDir {
	STAY,
	UP,
	DOWN,
	LEFT,
	RIGHT
}
