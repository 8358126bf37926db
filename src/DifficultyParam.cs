using System;
using UnityEngine;

/// <summary>
/// One difficulty value as a curve over a level (round, day or quest level).
/// </summary>
[Serializable]
public class DifficultyParam
{
    public enum EType
    {
        Unknown,
        Time,
        MinigameTime,
        MinigamePrize,
        CumulativeHugs,
        SingleHugs,
        CumulativeDays,
        SingleDays,
        CumulativeHelps,
        SingleHelps,
    }

    [SerializeField] private EType type;
    [SerializeField] private AnimationCurve curve;

    public EType Type { get { return type; } }
    public AnimationCurve Curve { get { return curve; } }
}
