using DG.Tweening;
using UnityEngine;

/// <summary>
/// Walks its character between the points of its CharacterPositions with tweens and tells the
/// character when it has arrived; a spring lean is added on top of the position.
/// </summary>
public class CharacterMovement : MonoBehaviour
{
    /// <summary>
    /// Units per second at a speed scale of 1.
    /// </summary>
    const float WalkSpeed = 4f;
    const float SpringTime = 0.15f;

    CharacterCtrl ctrl;
    Transform tr;
    CharacterPositions pos;
    float speedScale = 1f;
    Vector2 basePos;
    float springDisplacement;
    Tweener move;
    Tweener spring;

    public CharacterPositions Pos
    {
        get { return pos; }
    }

    public bool IsMoving
    {
        get { return move != null; }
    }

    /// <summary>
    /// A lean in units, added to x on top of the position.
    /// </summary>
    public float SpringDisplacement
    {
        get
        {
            return springDisplacement;
        }
        set
        {
            KillSpring();
            SetSpring(value);
        }
    }

    public void Init()
    {
        ctrl = GetComponent<CharacterCtrl>();
        tr = transform;
    }

    public void SetPos(CharacterPositions positions)
    {
        pos = positions;
    }

    public void SetSpeedScale(float scale)
    {
        speedScale = scale;
    }

    public void SetOff()
    {
        SetCustom(pos.Start);
    }

    public void SetCustom(Vector2 position)
    {
        TweenAbortCustomPos();
        basePos = position;
        Apply();
    }

    public void WalkIn()
    {
        Walk(pos.Stand, Ease.Linear, ctrl.ActIdle);
    }

    public void WalkAway()
    {
        Walk(pos.Exit, Ease.Linear, WalkedAway);
    }

    /// <summary>
    /// Goes to the hug place and kisses; then, with walkAway, the character walks away, and the
    /// player (who never walks off) or one staying goes back to its standing place.
    /// </summary>
    public void Hug(bool walkAway)
    {
        Walk(pos.Hug, Ease.InOutQuad, () =>
        {
            ctrl.Kiss();
            if (walkAway)
            {
                ctrl.ActWalkAway();
            }
            if (ctrl.IsPlayer || !walkAway)
            {
                Walk(pos.Stand, Ease.InOutQuad, null);
            }
        });
    }

    public void TweenToCustom(Vector2 position, float duration, float delay, TweenCallback onComplete)
    {
        BeginMove(position, duration, Ease.InOutQuad, onComplete).SetDelay(delay);
    }

    public void TweenAbortCustomPos()
    {
        if (move != null)
        {
            move.Kill();
            move = null;
        }
    }

    public void ResetSpring()
    {
        KillSpring();
        spring = DOTween.To(() => springDisplacement, SetSpring, 0f, SpringTime).SetEase(Ease.InOutQuad);
    }

    void KillSpring()
    {
        if (spring != null)
        {
            spring.Kill();
            spring = null;
        }
    }

    void WalkedAway()
    {
        if (!ctrl.IsPlayer)
        {
            ctrl.PoolMe();
        }
    }

    void Walk(Vector2 target, Ease ease, TweenCallback onArrived)
    {
        float duration = Vector2.Distance(basePos, target) / (WalkSpeed * speedScale);
        BeginMove(target, duration, ease, onArrived);
    }

    /// <summary>
    /// Replaces any running move; a move also lets go of the lean. The callback is skipped when the
    /// character was pooled meanwhile.
    /// </summary>
    Tweener BeginMove(Vector2 target, float duration, Ease ease, TweenCallback onArrived)
    {
        TweenAbortCustomPos();
        if (springDisplacement != 0f)
        {
            ResetSpring();
        }

        Tweener tween = null;
        tween = DOTween.To(() => basePos, MoveTo, target, duration).SetEase(ease).OnComplete(() =>
        {
            if (move == tween)
            {
                move = null;
            }
            if (onArrived != null && ctrl.IsSpawned)
            {
                onArrived();
            }
        });
        move = tween;
        return tween;
    }

    void MoveTo(Vector2 position)
    {
        basePos = position;
        Apply();
    }

    void SetSpring(float value)
    {
        springDisplacement = value;
        Apply();
    }

    void Apply()
    {
        tr.localPosition = new Vector3(basePos.x + springDisplacement, basePos.y, tr.localPosition.z);
    }
}
