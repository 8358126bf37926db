using UnityEngine;
using Zenject;

/// <summary>
/// Screen and camera measures in world units; raises OnResolutionChanged when the camera is set
/// and when the screen size changes.
/// </summary>
public class ScreenHelper : ITickable
{
    const float ReferenceAspect = 16f / 9f;

    Camera cam;
    int width = Screen.width;
    int height = Screen.height;

    public event GameEvent OnResolutionChanged;

    public Camera Camera
    {
        get
        {
            return cam;
        }
        set
        {
            cam = value;
            OnResolutionChanged.SafeCall();
        }
    }

    /// <summary>
    /// The art's pixels per world unit.
    /// </summary>
    public float PxPerUnit { get { return 100f; } }
    public float Px { get { return 1f / PxPerUnit; } }
    public float WidthUnits { get { return 2f * cam.orthographicSize * cam.aspect; } }
    public float EdgeLeft { get { return cam.transform.position.x - WidthUnits / 2f; } }
    public float EdgeRight { get { return cam.transform.position.x + WidthUnits / 2f; } }
    /// <summary>
    /// The camera's aspect over 16:9; e.g. 4:3 gives 0.75.
    /// </summary>
    public float Ratio { get { return cam.aspect / ReferenceAspect; } }
    /// <summary>
    /// Speeds are scaled with the screen width so that crossing the screen takes the same time.
    /// </summary>
    public float SpeedScale { get { return Ratio; } }

    public void Tick()
    {
        if (Screen.width == width && Screen.height == height)
            return;

        width = Screen.width;
        height = Screen.height;
        if (cam != null)
            OnResolutionChanged.SafeCall();
    }
}
