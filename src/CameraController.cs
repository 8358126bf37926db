using UnityEngine;
using Zenject;

public class CameraController
{
    [Inject] private ScreenHelper scr;

    /// <summary>
    /// Screen pixels per art pixel, a whole number of at least 1; e.g. a 1080 px high screen over
    /// an orthographic size of 1.8 at 100 px per unit gives 3.
    /// </summary>
    public int PixelScale
    {
        get
        {
            float artHeight = 2f * scr.Camera.orthographicSize * scr.PxPerUnit;
            return Mathf.Max(1, Mathf.FloorToInt(Screen.height / artHeight));
        }
    }
}
