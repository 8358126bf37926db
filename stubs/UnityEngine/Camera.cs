// Stand-in for UnityEngine's Camera and Screen (the engine cannot be had here, nor a display): sizes set by the host.
namespace UnityEngine;

public class Camera : Behaviour
{
    float aspectSet;

    public float orthographicSize { get; set; } = 5;

    /// <summary>Screen width / height unless set.</summary>
    public float aspect
    {
        get { return aspectSet > 0 ? aspectSet : (float)Screen.width / Screen.height; }
        set { aspectSet = value; }
    }
}

public static class Screen
{
    public static int width { get; set; } = 1920;
    public static int height { get; set; } = 1080;
}
