using UnityEngine;

/// <summary>
/// A scenery sprite that its parallax layer drags along and turns.
/// </summary>
public class ParallaxSprite : MonoBehaviour, ITransformable
{
    [SerializeField] ParallaxLayer layer;

    /// <summary>
    /// The layer it is registered with (set by ParallaxLayer.Register/Unregister).
    /// </summary>
    public ParallaxLayer Layer { get; set; }

    public Vector3 Position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Quaternion Rotation
    {
        get { return transform.rotation; }
        set { transform.rotation = value; }
    }

    public bool Visible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    void Start()
    {
        if (layer != null)
        {
            layer.Register(this);
        }
    }

    void OnDestroy()
    {
        if (Layer != null)
        {
            Layer.Unregister(this);
        }
    }
}
