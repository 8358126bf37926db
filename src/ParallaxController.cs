/*
 * Drives a horizontal scroll offset shared by a list of ParallaxLayer objects and an optional
 * WeatherController. Move either applies an offset at once or tweens it with DOTween. Each change
 * of Moved pushes the negated offset to every layer and raises OnMoved. Update ticks the layers
 * each frame so that self-scrolling layers advance. The tween methods flip all layers in or out
 * together, and the flag properties report whether every layer has finished.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;
using UnityEngine.Serialization;

public class ParallaxController : MonoBehaviour
{
    [SerializeField, FormerlySerializedAs("layers2")] List<ParallaxLayer> layers;
    [SerializeField] float moved;
    [SerializeField] WeatherController weather;

    [Inject] Board board;
    [Inject] ScreenHelper scr;

    public event GameEvent OnReset;
    public event GameEvent<float> OnMoved;
    public event GameEvent<float> OnMoveStarted;
    public event GameEvent OnMoveEnded;

    float movedOld;
    Tweener tween;
    bool isMoving;


    // Properties ################################
    public bool IsMoving { get { return isMoving; } }

    public bool IsTweening
    {
        get
        {
            // True while any layer still holds a running in or out tween.
            for (int i = 0; i < layers.Count; i++)
            {
                if (layers[i].IsTweening)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool                         AllTweenedOut
    {
        get
        {
            // With no layers this returns true; the setter overwrites every layer's flag.
            for (int i = 0; i < layers.Count; i++)
            {
                if (layers[i].TweenedOut == false)
                {
                    return false;
                }
            }
            return true;
        }
        set
        {
            for (int i = 0; i < layers.Count; i++)
            {
                layers[i].TweenedOut = value;
            }
        }
    }

    public bool                         AllTweenedIn
    {
        get
        {
            for (int i = 0; i < layers.Count; i++)
            {
                if (layers[i].TweenedIn == false)
                {
                    return false;
                }
            }
            return true;
        }
        set
        {
            for (int i = 0; i < layers.Count; i++)
            {
                layers[i].TweenedIn = value;
            }
        }
    }

    public float Moved
    {
        get
        {
            return moved;
        }
        private set
        {
            // MovedChanged runs first, so the layers and weather are updated before OnMoved
            // listeners run.
            moved = value;
            MovedChanged();
            OnMoved.SafeCall(value);
        }
    }

    // Methods ################################
    public void ResetState()
    {
        // The field is written directly, so neither MovedChanged nor OnMoved runs for the reset
        // itself.
        moved = 0;
        // A running Move is stopped, so it neither overwrites the reset offset nor fights a new one.
        if (tween != null)
        {
            tween.Kill();
        }
        OnReset.SafeCall();
        // DOTween's Kill does not fire OnComplete by default, so isMoving is cleared here rather
        // than in Move_OnComplete.
        isMoving = false;
    }

    void MovedChanged()
    {
        // Layers and weather are only touched when the offset differs from the last value pushed
        // out, as judged by Approx; movedOld holds that value.
        if (moved.Approx(movedOld) == false)
        {
            if(weather != null)
            {
                weather.Moved = moved;
            }
             
            for (int i = 0; i < layers.Count; i++)
            {
                // Layers move opposite to the offset: an offset of 5 sets each layer's Moved to
                // -5.
                layers[i].Moved = -moved;
            }
            movedOld = moved;
        }
    }

    public void MoveImmediate(float amount)
    {
        Move(amount, 0);
    }

    public void Move(float amount, float time)
    {
        // A second Move during a tween, including MoveImmediate, is logged and dropped, not
        // queued.
        if (isMoving)
        {
            Debug.LogError("Already moving");
            return;
        }

        // The target is relative to the current offset: an offset of 2 plus an amount of 3 tweens
        // to 5.
        float moveTo = moved + amount;
        if (time <= 0)
        {
            // A zero or negative time sets the offset at once, without OnMoveStarted or
            // OnMoveEnded.
            Moved = moveTo;
        }
        else
        {
            OnMoveStarted.SafeCall(amount);
            tween = DOTween.To(() => Moved, m => Moved = m, moveTo, time);
            tween.SetEase(Ease.InOutQuad);
            tween.OnComplete(Move_OnComplete);
            tween.Play();
            isMoving = true;
        }
    }

    void Move_OnComplete()
    {
        // Snaps the final offset to the pixel grid. With 100 pixels per unit, 3.14159 becomes
        // round(314.159) / 100 = 3.14.
        Moved = Mathf.Round(Moved * scr.PxPerUnit) / scr.PxPerUnit;
        isMoving = false;
        OnMoveEnded.SafeCall();
    }

    public void TweenIn()
    {
        for (int i = 0; i < layers.Count; i++)
        {
            layers[i].TweenIn();
        }
    }
    public void TweenOut()
    {
        for (int i = 0; i < layers.Count; i++)
        {
            layers[i].TweenOut();
        }
    }
    public void TweenSpeedUp()
    {
        for (int i = 0; i < layers.Count; i++)
        {
            layers[i].TweenSpeedUp();
        }
    }

    public void AddLayer(ParallaxLayer layer)
    {
        // A new layer starts at the controller's current offset, negated like every other layer.
        layer.Moved = -Moved;
        layers.Add(layer);
    }

    void Update()
    {
        // Layers are not ticked until the board has a background value; WorldLoader clears that
        // value when it unloads.
        if (board == null || board.Background == null) { return; }
        if (board.Background.Value == null) { return; }

        bool movedSelfChanged = false;
        for (int i = 0; i < layers.Count; i++)
        {
            layers[i].Tick();
            // Each layer's flag is read and then cleared, so OnMoved fires at most once per frame,
            // however many layers scrolled themselves.
            movedSelfChanged |= layers[i].MovedSelfChanged;
            layers[i].MovedSelfChanged = false;
        }

        if (movedSelfChanged)
        {
            OnMoved.SafeCall(Moved);
        }
    }
}
