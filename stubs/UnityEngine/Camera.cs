// Stand-in for UnityEngine's Camera and Screen (the engine cannot be had here, nor a display): sizes set by the host.
namespace UnityEngine;

public class Camera : Behaviour
{
    public float orthographicSize { get; set; } = 5;

    /// <summary>Screen width / height.</summary>
    public float aspect
    {
        get { return (float)Screen.width / Screen.height; }
    }
}

public static class Screen
{
    public static int width { get; set; } = 1920;
    public static int height { get; } = 1080;
}
