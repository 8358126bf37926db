using System;
using UnityEngine;

/// <summary>
/// A body part; HeadSlot is where the head's pivot sits, in pixels from the body's pivot.
/// </summary>
[Serializable]
public class CharacterPartSettingsBodyFrame : CharacterPartSettingsHeadFrame
{
    public Vector2 HeadSlot;
}
