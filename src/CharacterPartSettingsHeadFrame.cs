using System;
using UnityEngine;

/// <summary>
/// A part's sprite size and pivot, in pixels (100 per unit).
/// </summary>
[Serializable]
public class CharacterPartSettingsHeadFrame
{
    public string Name;
    public float Width;
    public float Height;
    public Vector2 PivotInSize;
}
