using UnityEngine;

/// <summary>
/// Weather drawn over a world; it slides with the scroll offset, scaled by factor.
/// </summary>
public class WeatherController : MonoBehaviour
{
    [SerializeField] float factor = 1f;

    float moved;
    float startX;

    public float Moved
    {
        get
        {
            return moved;
        }
        set
        {
            moved = value;
            transform.localPosition = transform.localPosition.WithX(startX - moved * factor);
        }
    }

    void Awake()
    {
        startX = transform.localPosition.x;
    }
}
