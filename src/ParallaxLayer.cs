/*
 * Represents one parallax plane. It places its transform and every registered ITransformable at an
 * x derived from the controller's offset minus its own self-scroll, divided by its distance.
 * Registered sprites share a rotation about the x axis; TweenIn animates it from 90 to 0 degrees
 * and TweenOut from 0 to -90, setting TweenedIn or TweenedOut when done. Tick advances the
 * self-scroll and raises MovedSelfChanged for the controller, and the background OnReset event
 * clears the self-scroll.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class ParallaxLayer : MonoBehaviour
{
    List<ITransformable> sprites;
    [SerializeField] Transform tr;
    [SerializeField] float distance;
    [SerializeField] float rotationDelay;
    [SerializeField] float rotationMultiplier = 1;
    [SerializeField] float selfSpeed;

    [Inject] BackgroundEvents events;

    // Events ##################################
    public event GameEvent<float> OnMovedSelf;

    // Fields ##################################
    float moved;
    float movedSelf;
    Quaternion rotCurrent = Quaternion.identity;

    Tweener tweenIn;
    Tweener tweenOut;

    /// <summary>
    /// Set by Tick and cleared by ParallaxController.Update after it reads the flag.
    /// </summary>
    public bool MovedSelfChanged;

    // Properties ################################
    public bool IsTweening { get { return tweenIn != null || tweenOut != null; } }

    public bool TweenedOut
    {
        get;
        set;
    }

    public bool TweenedIn
    {
        get;
        set;
    }

    public float Depth
    {
        // Example: a distance of 20 gives a depth of 2.
        get { return distance / 10; }
    }

    public float Distance
    {
        get { return distance; }
        set { distance = value; }
    }

    public float Moved
    {
        get
        {
            return moved;
        }
        set
        {
            moved = value;
            MovementChanged();
        }
    }

    public float MovedSelf
    {
        get
        {
            return movedSelf;
        }
        set
        {
            movedSelf = value;
            // OnMovedSelf fires before the position is recomputed.
            OnMovedSelf.SafeCall(movedSelf);
            MovementChanged();
        }
    }

    // Methods ##################################
    void Start()
    {
        events.OnReset += Gameplay_OnReset;
    }

    void OnDestroy()
    {
        // Unsubscribing is skipped while Exit.IsExiting is set.
        if (Exit.IsExiting) { return; }

        events.OnReset -= Gameplay_OnReset;
    }

    void Gameplay_OnReset()
    {
        // Only the field is cleared; the position follows at the next Moved or MovedSelf change.
        movedSelf = 0;
    }

    void MovementChanged()
    {
        if (!tr) { return; }

        Vector3 pos = tr.localPosition;

        // Example: a controller offset of 5 arrives here as moved -5. With movedSelf 1 and
        // distance 2 the layer sits at x -3, so a larger distance means a smaller shift.
        Vector3 posNew = pos.WithX((moved - movedSelf) / distance);

        if (!sprites.IsNullOrEmpty())
        {
            for (int i = 0; i < sprites.Count; i++)
            {
                // Each sprite moves by the same delta as the layer, keeping its offset from it.
                sprites[i].Position = sprites[i].Position.WithX(
                                            sprites[i].Position.x - pos.x + posNew.x);
            }
        }

        tr.localPosition = posNew;
    }

    public void Register(ITransformable spr)
    {
        if (spr == null)
        {
            Debug.LogError("spr is null");
            return;
        }

        if (sprites == null)
        {
            sprites = new List<ITransformable>();
        }

        if (sprites.Contains(spr))
        {
            Debug.LogErrorFormat("Sprite already registered: {0}", spr);
            return;
        }

        // A new sprite takes the current rotation, so it matches the registered sprites even
        // mid-tween, and it is told which layer it belongs to.
        spr.Rotation = rotCurrent;
        spr.Layer = this;

        sprites.Add(spr);
    }

    public void Unregister(ITransformable spr)
    {
        spr.Layer = null;
        // A sprite that is not in the list is only unlinked.
        sprites.Remove(spr);
    }

    public void SetRotation(Quaternion rot)
    {
        // rotCurrent is left unchanged here, so sprites registered later get the tweened rotation
        // instead.
        for (int i = 0; i < sprites.Count; i++)
        {
            sprites[i].Rotation = rot;
        }
    }

    public void TweenIn()
    {
        if (tweenIn != null)
        {
            // Kill(true) completes a running tween first, so its OnComplete still sets its flag,
            // snaps the rotation and clears its reference before the new tween starts.
            tweenIn.Kill(true);
        }
        if (tweenOut != null)
        {
            tweenOut.Kill(true);
        }

        UpdateRotation(90);
        // Example: with rotationMultiplier 1 and rotationDelay 0.25, the flip-in lasts 0.6 s after
        // a 0.3 s delay. TweenOut then waits 0.45 - 0.3 = 0.15 s, so layers that arrive later also
        // leave earlier.
        tweenIn = DOVirtual.Float(90, 0, .6f * rotationMultiplier, UpdateRotation)
                                .SetEase(Ease.InOutQuart)
                                .SetDelay(rotationDelay * 1.2f)
                                .OnComplete(TweenIn_OnComplete)
                                .Play();

    }

    public void TweenOut()
    {
        if (tweenIn != null)
        {
            tweenIn.Kill(true);
        }
        if (tweenOut != null)
        {
            tweenOut.Kill(true);
        }

        UpdateRotation(0);
        tweenOut = DOVirtual.Float(0, -90, .6f * rotationMultiplier, UpdateRotation)
                                .SetEase(Ease.InOutQuart)
                                .SetDelay(.45f - rotationDelay * 1.2f)
                                .OnComplete(TweenOut_OnComplete)
                                .Play();

    }

    public void TweenSpeedUp()
    {
        if (tweenIn != null)
        {
            // A time scale of 1.5 shortens the remaining tween: 0.6 s of tween time takes 0.4 s.
            tweenIn.timeScale = 1.5f;
        }
        if (tweenOut != null)
        {
            tweenOut.timeScale = 1.5f;
        }
    }

    void TweenIn_OnComplete()
    {
        UpdateRotation(0);
        TweenedIn = true;
        tweenIn = null;
    }

    void TweenOut_OnComplete()
    {
        UpdateRotation(-90);

        TweenedOut = true;
        tweenOut = null;
    }

    void UpdateRotation(float _angle)
    {
        rotCurrent = Quaternion.AngleAxis(_angle, Vector3.right);

        // The rotation is kept even with no sprites, so sprites registered later receive it.
        if (sprites.IsNullOrEmpty())
        {
            return;
        }

        for(int i = 0; i < sprites.Count; i++)
        {
            sprites[i].Rotation = rotCurrent;
        }
    }

    public void Tick()
    {
        // A zero or negative selfSpeed leaves the layer still; a positive one scrolls it by
        // selfSpeed per second.
        if (selfSpeed > 0)
        {
            MovedSelf += selfSpeed * Time.deltaTime;
            MovedSelfChanged = true;
        }
    }
}
