/*
 * Hands its serialized camera to the injected ScreenHelper in Start.
 */
using UnityEngine;
using Zenject;

public class ReferenceCamera : MonoBehaviour {
    [SerializeField]
    private Camera cam;

    [Inject]
    private ScreenHelper screen;

    public Camera Cam {
        get {
            return cam;
        }
    }

    private void Start () {
        screen.Camera = cam;
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, so the field is filled
    /// with a Camera on the same object.
    /// </summary>
    private void Reset() {
        cam = GetComponent<Camera>();
    }
}
