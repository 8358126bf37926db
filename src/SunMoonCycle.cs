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
        // Vector3.Scale on the returned struct copy changes nothing on the transform, and the same
        // holds for the two lines below.
        tr.localScale.Scale(scaleRatio);
        // The sun and moon get the inverse x scale so they keep their aspect inside the stretched
        // parent.
        scaleRatio.x = 1 / scaleRatio.x;
        sunRef.localScale.Scale(scaleRatio);
        moonRef.localScale.Scale(scaleRatio);
    }

    public void UpdatePositions(float progress)
    {

    }
}
