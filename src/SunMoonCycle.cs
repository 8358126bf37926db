/*
 * Whenever the resolution changes, stretches this object horizontally by the screen ratio and
 * shrinks the sun and moon by the inverse, so they keep their shape.
 */
using UnityEngine;
using Zenject;

public class SunMoonCycle : MonoBehaviour
{
    [SerializeField] Transform sunRef;
    [SerializeField] Transform moonRef;

    [Inject] ScreenHelper screen;

    Transform tr;

    void Start()
    {
        tr = transform;
        screen.OnResolutionChanged += Screen_OnResolutionChanged;
    }

    void OnDestroy()
    {
        screen.OnResolutionChanged -= Screen_OnResolutionChanged;
    }

    void Screen_OnResolutionChanged()
    {
        Vector3 scaleRatio = new Vector3(screen.Ratio, 1, 1);
        // The scaled copies are assigned back, so the transform stretches with the screen ratio.
        tr.localScale = Vector3.Scale(tr.localScale, scaleRatio);
        // Example: a ratio of 1.5 scales the root x by 1.5 and the sun and moon x by 1/1.5, about
        // 0.67, which nets to 1 in world space.
        scaleRatio.x = 1 / scaleRatio.x;
        sunRef.localScale = Vector3.Scale(sunRef.localScale, scaleRatio);
        moonRef.localScale = Vector3.Scale(moonRef.localScale, scaleRatio);
    }

    public void UpdatePositions(float progress)
    {

    }
}
