/*
 * Builds a character from two pooled parts described by CharacterSettingsFrame: a body under
 * BodySlot and a head under HeadSlot. Assigning Settings runs OnCharacterChanged, which sets Body
 * and then Head; each setter returns the old part to the pool taken from the spawn context and
 * spawns a new one. Most state setters and Act methods forward to whichever parts exist, and
 * UpdatePartState copies the whole state onto a freshly spawned part. Width, Height and
 * PivotInSize are derived from the part settings in pixels, which become world units when divided
 * by 100, as the gizmo and head slot code do.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;
using System.Linq;

public sealed class CharacterCtrlFrame : CharacterCtrl
{
    [SerializeField] Transform HeadSlot;
    [SerializeField] Transform BodySlot;

    CharacterPartCtrl headRef;
    CharacterPartCtrl bodyRef;
    CharacterPartMetaPool poolParts;

    CharacterSettingsFrame settingsDoll;

    CharacterPartSettingsHeadFrame head;
    public CharacterPartSettingsHeadFrame Head
    {
        get
        {
            return head;
        }
        set
        {
            head = value;
            OnHeadChanged(head);
        }
    }

    CharacterPartSettingsBodyFrame body;
    public CharacterPartSettingsBodyFrame Body
    {
        get
        {
            return body;
        }
        set
        {
            body = value;
            OnBodyChanged(body);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        // Draws three boxes: green for the whole character, yellow for the body and cyan for the
        // head. Each box's centre lies half its size past its left edge, measured from the
        // transform. Both part settings and the cached Tr must already be set.
        Vector3 cubeCenter = new Vector3
        {
            x = Tr.position.x + Width / 200 - PivotInSize.x / 100,
            y = Tr.position.y + Height / 200,
            z = 0
        };
        Vector3 cubeSize = new Vector3(Width / 100, Height / 100, 0.01f);
        Gizmos.DrawWireCube(cubeCenter, cubeSize);

        Gizmos.color = Color.yellow;
        Vector3 cubeCenterBody = new Vector3
        {
            x = Tr.position.x + body.Width / 200 - body.PivotInSize.x / 100,
            y = Tr.position.y + body.Height / 200,
            z = 0
        };
        Vector3 cubeSizeBody = new Vector3(body.Width / 100, body.Height / 100, 0.01f);
        Gizmos.DrawWireCube(cubeCenterBody, cubeSizeBody);

        Gizmos.color = Color.cyan;
        Vector3 cubeCenterHead = new Vector3
        {
            x = Tr.position.x + body.HeadSlot.x / 100 + head.Width / 200 - head.PivotInSize.x / 100,
            y = Tr.position.y + body.HeadSlot.y / 100 + head.Height / 200,
            z = 0
        };
        Vector3 cubeSizeHead = new Vector3(head.Width / 100, head.Height / 100, 0.01f);
        Gizmos.DrawWireCube(cubeCenterHead, cubeSizeHead);
    }

    public override float Width
    {
        get
        {
            // All x values are pixels relative to the body pivot. Example: a head slot x of 10, a
            // head pivot of 20 and width of 40, and a body pivot of 30 and width of 60 give a head
            // span of -10..30 and a body span of -30..30. The union is -30..30, so Width is 60.
            float headEdgeL = body.HeadSlot.x;
            float headMinL = headEdgeL - head.PivotInSize.x;
            float headMaxL = headEdgeL + (head.Width - head.PivotInSize.x);
            float bodMinL = -body.PivotInSize.x;
            float bodMaxL = body.Width - body.PivotInSize.x;
            float max = Mathf.Max(headMaxL, bodMaxL);
            float min = Mathf.Min(headMinL, bodMinL);
            return max - min;
        }
    }

    public override float Height
    {
        get
        {
            // Adds the heights of the spawned parts, treating the head as stacked on the body;
            // with no parts spawned the result is 0.
            float height = 0;
            if (headRef) height += headRef.Height;
            if (bodyRef) height += bodyRef.Height;
            return height;
        }
    }

    public override Vector2 PivotInSize
    {
        get
        {
            float headEdgeL = body.HeadSlot.x;
            float headMinL = headEdgeL - head.PivotInSize.x;
            float bodMinL = -body.PivotInSize.x;
            // minus is negative only when the head reaches further left than the body, and the
            // pivot then moves right by that overhang. Example: a head left edge of -40 against a
            // body left edge of -30 gives minus -10, so a body pivot x of 30 becomes 40. With -10
            // against -30, minus is 0 and x stays 30.
            float minus = Mathf.Min(headMinL - bodMinL, 0);
            return new Vector2(
                body.PivotInSize.x - minus,
                body.PivotInSize.y);
        }
    }

    public override int OrderHero
    {
        get
        {
            return base.OrderHero;
        }
        set
        {
            // The base keeps the value so UpdatePartState can hand it to parts spawned later;
            // existing parts get it right away.
            base.OrderHero = value;
            if (headRef)
            {
                headRef.OrderHero = value;
            }
            if (bodyRef)
            {
                bodyRef.OrderHero = value;
            }
        }
    }

    public override bool IsPlayer
    {
        get
        {
            return base.IsPlayer;
        }
        set
        {
            base.IsPlayer = value;
            if (headRef)
            {
                headRef.IsPlayer = value;
            }
            if (bodyRef)
            {
                bodyRef.IsPlayer = value;
            }
        }
    }

    public override Color Shade
    {
        get
        {
            return base.Shade;
        }
        set
        {
            base.Shade = value;
            if (headRef)
            {
                headRef.Shade = value;
            }

            if(bodyRef)
            {
                bodyRef.Shade = value;
            }
        }
    }

    public override int Layer
    {
        get
        {
            // Reads the game object's actual layer rather than the stored field. The setter
            // applies the layer recursively to this object and again to each part's own object.
            return gameObject.layer;
        }
        set
        {
            base.Layer = value;
            gameObject.SetLayerRecursively(value);

            if (headRef)
            {
                headRef.gameObject.SetLayerRecursively(value);
            }

            if (bodyRef)
            {
                bodyRef.gameObject.SetLayerRecursively(value);
            }
        }
    }

    public override bool Animate
    {
        get { return base.Animate; }
        set
        {
            base.Animate = value;

            if (headRef)
            {
                headRef.Animate = value;
            }
            if ( bodyRef)
            {
                bodyRef.Animate = value;
            }
        }
    }

    public override bool IsWalking
    {
        get
        {
            // The body decides the walking state when present; the head decides only when there is
            // no body.
            if (bodyRef) { return bodyRef.IsWalking; }
            if (headRef) { return headRef.IsWalking; }
            return base.IsWalking;
        }
    }

    public override void OnCharacterChanged(CharacterSettings settings)
    {
        // Null or invalid settings are logged and ignored, and the current parts stay in place.
        if (settings == null)
        {
            Debug.LogErrorFormat("OnCharacterChanged - set to null in: {0}", gameObject.name);
            return;
        }

        if (!settings.IsValid)
        {
            Debug.LogErrorFormat("OnCharacterChanged - Settings invalid: {0} in {1}", settings, gameObject.name);
            return;
        }

        // Body is set before Head because OnHeadChanged reads settingsDoll.Body for the slot
        // position and links the head to bodyRef's rotation transform.
        settingsDoll = settings as CharacterSettingsFrame;

        Body = settingsDoll.Body;
        Head = settingsDoll.Head;

        if (headRef != null)
        {
            headRef.RotationPivot = bodyRef == null ? null : bodyRef.RotationTr;
        }
    }

    public void OnHeadChanged(CharacterPartSettingsHeadFrame headNew)
    {
        if (headRef != null)
        {
            // The old head goes back to the pool before a new one is taken, so the character never
            // holds two heads.
            headRef.PoolMe(); 
            headRef = null;
        }

        UpdateHeadSlotPos();
        
        // Spawn can return null, and the character then stays without a head.
        headRef = poolParts.Spawn(headNew);

        if (headRef != null)
        {
            headRef.Parent = HeadSlot;
            headRef.RotationPivot = bodyRef == null ? null : bodyRef.RotationTr;
            UpdatePartState(headRef);
        }
    }

    /// <summary>
    /// A newly spawned part takes on the state that the setters push to the parts.
    /// </summary>
    void UpdatePartState(CharacterPartCtrl part)
    {
        part.FacingRight = FacingRight;
        part.IsPlayer = IsPlayer;
        part.OrderHero = OrderHero;
        part.Shade = Shade;
        part.Animate = Animate;
        // Layer is read through the overridden getter, that is, from this object's current layer.
        part.gameObject.SetLayerRecursively(Layer);
    }

    void UpdateHeadSlotPos()
    {
        // Converts pixels to units and mirrors the offset when facing right. Example: a body head
        // slot of (12, 80) gives (0.12, 0.8), or (-0.12, 0.8) when facing right.
        Vector2 posHeadConnector = settingsDoll.Body.HeadSlot * 0.01f;
        posHeadConnector.x *= FacingRight ? -1 : 1;
        HeadSlot.localPosition = posHeadConnector;
    }

    public void OnBodyChanged(CharacterPartSettingsBodyFrame bodyNew)
    {
        if (bodyRef != null)
        {
            bodyRef.PoolMe();
            bodyRef = null;
        }

        // The body sits at the slot origin with no offset or mirroring.
        BodySlot.localPosition = Vector3.zero;
        bodyRef = poolParts.Spawn(bodyNew);
        bodyRef.Parent = BodySlot;
        UpdatePartState(bodyRef);

        // An existing head is re-parented and re-linked to the new body's rotation transform, so
        // changing only the body keeps the head attached.
        if (headRef != null)
        {
            headRef.Parent = HeadSlot;
            headRef.RotationPivot = bodyRef == null ? null : bodyRef.RotationTr;
        }
    }

    public override void OnFacingChanged()
    {
        if (headRef)
        {
            headRef.FacingRight = FacingRight;
        }

        if (bodyRef)
        {
            bodyRef.FacingRight = FacingRight;
        }

        // Until the first settings arrive there is no body to take a head slot from, so the slot
        // is only repositioned once settingsDoll exists.
        if (settingsDoll != null)
        {
            UpdateHeadSlotPos();
        }
    }

    

    public override void ActGameOver()
    {
        base.ActGameOver();

        if (headRef)
        {
            headRef.ActGameOver();
        }

        if (bodyRef)
        {
            bodyRef.ActGameOver();
        }
    }

    public override void ActHug(bool walkAway, bool move = true)
    {
        base.ActHug(walkAway,move);

        // A hug in place comes from ActHugThenIdle, which drives the parts itself under its
        // Animate gate.
        if (move && headRef)
        {
            headRef.ActHug(walkAway, move);
        }

        if (move && bodyRef)
        {
            bodyRef.ActHug(walkAway, move);
        }
    }

    public override void ActHugThenIdle()
    {
        base.ActHugThenIdle();

        // With Animate off, the parts keep their current animation while the base still runs the
        // in-place hug.
        if (Animate)
        {
            if (headRef)
            {
                headRef.ActHugThenIdle();
            }

            if (bodyRef)
            {
                bodyRef.ActHugThenIdle();
            }
        }
    }

    public override void ActIdle()
    {
        base.ActIdle();

        if (headRef)
        {
            headRef.ActIdle();
        }

        if (bodyRef)
        {
            bodyRef.ActIdle();
        }
    }

    public override void ActIgnore()
    {
        base.ActIgnore();

        if (headRef)
        {
            headRef.ActIgnore();
        }

        if (bodyRef)
        {
            bodyRef.ActIgnore();
        }
    }

    public override void ActWalkDummy()
    {
        base.ActWalkDummy();

        // The base dummy walk does nothing, so the parts play their walk-in while the character
        // itself does not move.
        if (headRef)
        {
            headRef.ActWalkIn();
        }

        if (bodyRef)
        {
            bodyRef.ActWalkIn();
        }
    }

    public override void ActWalkIn()
    {
        base.ActWalkIn();

        if (headRef)
        {
            headRef.ActWalkIn();
        }

        if (bodyRef)
        {
            bodyRef.ActWalkIn();
        }
    }

    public override void OnPooled()
    {
        // base.OnPooled runs first, so its resets still reach the old parts through the overridden
        // setters before those parts are pooled and dropped.
        base.OnPooled();
        if (headRef)
        {
            headRef.PoolMe();
            headRef = null;
        }
        if (bodyRef)
        {
            bodyRef.PoolMe(); 
            bodyRef = null;
        }
    }

    public override void OnSpawned(CharacterSpawnContext context)
    {
        // poolParts must be set before base.OnSpawned, because assigning Settings there spawns the
        // parts from this pool.
        poolParts = context.PoolParts;
        base.OnSpawned(context);
    }

    public override void SetActive(bool active)
    {
        // The parts are toggled explicitly in addition to this game object.
        base.SetActive(active);
        if (headRef)
        {
            headRef.SetActive(active);
        }

        if (bodyRef)
        {
            bodyRef.SetActive(active);
        }
    }
}
