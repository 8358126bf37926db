using UnityEngine;

public class Difficulty : ScriptableObject
{
    [SerializeField] private DifficultyParam[] parameters;

    public float GetValue(DifficultyParam.EType type, int level)
    {
        for (int i = 0; i < parameters.Length; i++)
        {
            if (parameters[i].Type == type)
                return parameters[i].Curve.Evaluate(level);
        }

        Debug.LogErrorFormat("No difficulty for: {0}", type);
        return 0f;
    }
}
