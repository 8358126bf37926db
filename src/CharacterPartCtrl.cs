/*
 * A pooled character part that records an action state, flips its x scale to face right and copies
 * its pivot's local rotation onto its rotating transform each frame. The pool calls OnCreated
 * once, then OnUnpooled and OnSpawned when it hands the part out and OnPooled when it takes it
 * back.
 */
using UnityEngine;

/// <summary>
/// A pooled head or body of a character; it keeps its animation state, mirrors itself for facing
/// and follows the rotation of the part it sits on.
/// </summary>
public class CharacterPartCtrl : MonoBehaviour, IPoolable<CharacterPartSpawnContext>
{
    enum EState
    {
        Idle,
        WalkIn,
        Hug,
        HugThenIdle,
        Ignore,
        GameOver,
    }

    /// <summary>
    /// The transform that rotates with the animation; the part itself when not set.
    /// </summary>
    [SerializeField] private Transform rotationTr;

    CharacterPartSettingsHeadFrame settings;
    /// <summary>
    /// Written only by the Act methods and OnPooled; IsWalking is the one reader here.
    /// </summary>
    EState state;
    bool facingRight;

    public GameEvent<IPoolable<CharacterPartSpawnContext>> Recycle { get; set; }
    public bool IsSpawned { get; set; }

    public int OrderHero { get; set; }
    public bool IsPlayer { get; set; }
    public Color Shade { get; set; }
    public bool Animate { get; set; }
    public Transform RotationPivot { get; set; }

    public float Height
    {
        // Settings are assigned only in OnSpawned, so this needs a part that has been spawned at
        // least once.
        get { return settings.Height; }
    }

    public bool IsWalking
    {
        get { return state == EState.WalkIn; }
    }

    public Transform RotationTr
    {
        get { return rotationTr; }
    }

    /// <summary>
    /// The art faces left, so facing right mirrors the part.
    /// </summary>
    public bool FacingRight
    {
        get
        {
            return facingRight;
        }
        set
        {
            facingRight = value;
            Vector3 scale = transform.localScale;
            // Only x changes sign; e.g. a scale of (1, 1, 1) becomes (-1, 1, 1) when facing right.
            scale.x = facingRight ? -1f : 1f;
            transform.localScale = scale;
        }
    }

    public Transform Parent
    {
        get
        {
            return transform.parent;
        }
        set
        {
            // Local values are kept, so zeroing the local position puts the part's pivot exactly
            // on the parent's origin.
            transform.SetParent(value, false);
            transform.localPosition = Vector3.zero;
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void PoolMe()
    {
        // The pool sets Recycle when it creates the part and ignores parts that are not spawned,
        // so a second call does nothing.
        Recycle(this);
    }

    public void ActGameOver()
    {
        state = EState.GameOver;
    }

    public void ActHug(bool walkAway, bool move)
    {
        state = EState.Hug;
    }

    public void ActHugThenIdle()
    {
        state = EState.HugThenIdle;
    }

    public void ActIdle()
    {
        state = EState.Idle;
    }

    public void ActIgnore()
    {
        state = EState.Ignore;
    }

    public void ActWalkIn()
    {
        state = EState.WalkIn;
    }

    public void OnCreated()
    {
        if (rotationTr == null)
        {
            rotationTr = transform;
        }
    }

    /// <summary>
    /// The next spawn then starts facing left, Idle and with no pivot to follow.
    /// </summary>
    public void OnPooled()
    {
        RotationPivot = null;
        FacingRight = false;
        state = EState.Idle;
    }

    public void OnUnpooled()
    {
    }

    public void OnSpawned(CharacterPartSpawnContext context)
    {
        settings = context.Settings;
        gameObject.name = settings.Name;
        Animate = true;
    }

    /// <summary>
    /// Running after the frame's Update keeps the copied rotation current for this frame.
    /// </summary>
    void LateUpdate()
    {
        if (RotationPivot != null)
        {
            rotationTr.localRotation = RotationPivot.localRotation;
        }
    }
}
