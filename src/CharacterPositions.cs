using System;
using UnityEngine;

/// <summary>
/// The points a character walks between: off-screen start, standing place, hug place and exit.
/// </summary>
[Serializable]
public class CharacterPositions
{
    public Vector2 Start;
    public Vector2 Stand;
    public Vector2 Hug;
    public Vector2 Exit;
}
