/*
 * Base for a pooled character. It wraps a CharacterMovement component and two colliders, and
 * leaves size, pivot and the reaction to settings and facing changes to subclasses. The pool calls
 * OnCreated once, which caches the transform and game object and initialises movement. It then
 * calls OnSpawned to apply a CharacterSpawnContext, and OnPooled to reset state before reuse;
 * PoolMe hands the instance back through Recycle. The Act methods set the IsReady and IsDone flags
 * and forward motion to the movement component.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;
using Zenject;


public abstract class CharacterCtrl : MonoBehaviour, IPoolable<CharacterSpawnContext>, ICharacterCtrl
{
    [SerializeField] CharacterMovement movementRef;
    [SerializeField] Collider2D colliderRef;
    [SerializeField] Collider2D colliderRainRef;

    /// <summary>
    /// These are shared by every character and filled in lazily by the first OnCreated; layerHero
    /// uses -1 to mean it has not been looked up yet.
    /// </summary>
    static CharacterHashes hashes;
    static int layerHero = -1;

    public abstract float Width { get; }
    public abstract float Height { get; }
    public abstract Vector2 PivotInSize { get; }

    public abstract void OnCharacterChanged(CharacterSettings settings);
    public abstract void OnFacingChanged();

    CharacterSettings m_settings;

    public CharacterSettings Settings
    {
        get
        {
            return m_settings;
        }
        set
        {
            m_settings = value;
            // Every assignment, even of the same object, makes the subclass rebuild itself from
            // the settings.
            OnCharacterChanged(m_settings);
        }
    }

    bool isPlayer;
    int layer = -1;
    bool facingRight;
    bool animate = true;
    GameObject gob;
    int orderHero;
    public bool IsSpawned { get; set; }

    public bool FacingRight
    {
        get
        {
            return facingRight;
        }
        set
        {
            facingRight = value;
            OnFacingChanged();
        }
    }

    public bool IsInjected { get; set; }

    public bool IsReady { get; private set; }

    public bool IsDone { get; private set; }

    public bool IsKissed { get; private set; }

    public Collider2D ColliderRef
    {
        get { return colliderRef; }
    }

    public Collider2D ColliderRainRef
    {
        get { return colliderRainRef; }
    }

    public virtual bool IsPlayer
    {
        get { return isPlayer; }
        set
        {
            isPlayer = value;

            // Only the player gets its colliders enabled, and becoming the player also resets
            // OrderHero to 0. Setting false disables both colliders but leaves OrderHero as it is.
            HasColliders = IsPlayer;

            if (isPlayer)
            {
                OrderHero = 0;
            }
        }
    }

    public bool HasColliders
    {
        set
        {
            // Both serialized colliders are required here.
            colliderRef.enabled = value;
            colliderRainRef.enabled = value;
        }
    }

    public virtual int Layer
    {
        get
        {
            return layer;
        }
        set
        {
            layer = value;
        }
    }

    public Transform Tr
    {
        get;
        private set;
    }

    public virtual Color Shade { get; set; }

    public virtual int OrderHero
    {
        get { return orderHero; }
        set { orderHero = value;}
    }

    public float SpringDisplacement
    {
        get
        {
            return movementRef.SpringDisplacement;
        }
        set
        {
            movementRef.SpringDisplacement = value;
        }
    }

    public void ResetSpring()
    {
        // The Unity null check lets this run when no movement component is assigned.
        if (movementRef)
        {
            movementRef.ResetSpring();
        }
    }

    public void SetCustomPos(Vector2 pos)
    {
        movementRef.SetCustom(pos);
    }

    public void TweenAbortCustomPos()
    {
        movementRef.TweenAbortCustomPos();
    }

    public void TweenToCustomPos(Vector2 pos, float duration, float delay, TweenCallback onComplete)
    {
        movementRef.TweenToCustom(pos, duration, delay, onComplete);
    }

    public void ChangePositions(CharacterPositions pos)
    {
        movementRef.SetPos(pos);
        // Changing positions also starts the walk-in, so any ActWalkIn override runs as well.
        ActWalkIn();
    }

    public bool IsMoving
    {
        get { return movementRef.IsMoving; }
    }

    public void CloneSettings(CharacterCtrl source)
    {
        // Takes the source's positions, which triggers a walk-in, then its facing, then its
        // current world position as the custom position; the Vector3 is converted to Vector2,
        // dropping z.
        ChangePositions(source.movementRef.Pos);

        FacingRight = source.FacingRight;

        SetCustomPos(source.transform.position);
    }

    public void Kiss()
    {
        IsKissed = true;
    }

    public virtual void HugEnded()
    {
       
    }

    public virtual void SetActive(bool active)
    {
        gob.SetActive(active);
    }

    public virtual bool Animate
    {
        get { return animate; }
        set { animate = value; }
    }

    public virtual bool IsWalking { get { return false; } }

    public virtual void ActWalkDummy()
    {
        ;
    }

    public virtual void ActWalkIn()
    {
        movementRef.WalkIn();
    }

    public virtual void ActWalkAway()
    {
        // The player stays in place, but IsDone is set in both cases.
        if (!IsPlayer)
        {
            movementRef.WalkAway();
        }
        IsDone = true;
    }

    public virtual void ActIdle()
    {
        IsReady = true;
    }

    public virtual void ActHug(bool walkAway, bool move = true)
    {
        if (move) movementRef.Hug(walkAway);
    }

    public virtual void ActHugThenIdle()
    {
        // With move false, ActHug skips movementRef.Hug, so the character hugs in place.
        ActHug(false, false);
    }

    public virtual void ActIgnore()
    {
    
    }

    public virtual void ActGameOver()
    {
    }

    public GameEvent<IPoolable<CharacterSpawnContext>> Recycle { get; set; }

    public virtual void OnCreated()
    {
        if (hashes == null)
        {
            hashes = new CharacterHashes();
        }

        // Tr and gob are cached here, so OnCreated must run before OnPooled, OnSpawned or
        // SetActive, which use them.
        Tr = transform;
        gob = gameObject;
        movementRef.Init();

        if (layerHero == -1)
        {
            // Looks up the index of the layer named "Character"; OnPooled puts each character back
            // on it.
            layerHero = LayerMask.NameToLayer("Character");
        }
    }

    public void PoolMe()
    {
        // Recycle must be assigned before this call, because invoking an unassigned delegate
        // throws.
        Recycle(this);
    }

    public virtual void OnPooled()
    {
        // Clears the per-use flags and restores facing, shade, player role, spring, scale,
        // rotation and layer, so a reused instance starts like a fresh one; subclasses receive
        // these values through their overridden setters.
        IsReady = false;
        IsDone = false;
        IsKissed = false;
        FacingRight = false;
        Shade = Color.clear;
        IsPlayer = false;
        SpringDisplacement = 0;
        Tr.localScale = Vector3.one;
        Tr.localRotation = Quaternion.identity;
        Layer = layerHero;
    }

    public void OnUnpooled()
    {
    }

    public virtual void OnSpawned(CharacterSpawnContext context)
    {
        // Assigning Settings runs OnCharacterChanged first, so the subclass builds its visuals
        // before movement is positioned, given its speed scale and sent SetOff.
        Settings = context.Settings;

        movementRef.SetPos(context.Positions);
        movementRef.SetSpeedScale(context.SpeedRatio);
        movementRef.SetOff();

        Animate = true;

        Tr.localScale = Vector3.one;
        Tr.localRotation = Quaternion.identity;
    }

    void Awake()
    {
        // An instance whose Recycle is still unset when Awake runs is logged as a testing prefab
        // and deactivated.
        if (Recycle == null)
        {
            Debug.LogWarningFormat(this, "Disabled testing prefab: {0}", gameObject.name);
            gameObject.SetActive(false);
        }
    }
}
