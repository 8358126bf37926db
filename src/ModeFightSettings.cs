using UnityEngine;

/// <summary>
/// The boss fight's curves: the tutorial's balance over its loop, the push speed over the balance,
/// and the reward share over the normalized time.
/// </summary>
public class ModeFightSettings : ScriptableObject
{
    [SerializeField] private float tutorialSpeed;
    [SerializeField] private AnimationCurve tutorial;
    [SerializeField] private AnimationCurve difficulty;
    [SerializeField] private AnimationCurve reward;

    public float TutorialSpeed { get { return tutorialSpeed; } }
    public AnimationCurve Tutorial { get { return tutorial; } }
    public AnimationCurve Difficulty { get { return difficulty; } }

    public int GetClovers(float timeNormalized, int max)
    {
        return Mathf.Clamp(Mathf.RoundToInt(reward.Evaluate(timeNormalized) * max), 0, max);
    }
}
