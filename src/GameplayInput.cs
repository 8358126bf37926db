using Rewired;
using UnityEngine;
using Action = RewiredConsts.Action;

/// <summary>
/// Turns Rewired actions and mouse/touch drags into gameplay events.
/// </summary>
public class GameplayInput : MonoBehaviour
{
    /// <summary>
    /// A drag at least this far (pixels) is a swipe; one shorter than tapTime that stays within
    /// tapSlop is a tap.
    /// </summary>
    [SerializeField] float swipeThreshold = 50f;
    [SerializeField] float tapSlop = 10f;
    [SerializeField] float tapTime = 0.3f;
    [SerializeField] float axisDeadZone = 0.2f;

    public event GameEvent OnLeft;
    public event GameEvent OnRight;
    public event GameEvent OnTap;
    public event GameEvent OnSwipeCanceled;
    public event GameEvent OnSpell;

    Rewired.Player rewired;
    Vector3 dragStart;
    float dragTime;
    float dragFar;

    /// <summary>
    /// True while the mouse button or finger is down, and still true while its release is handled.
    /// </summary>
    public bool IsSwiping { get; private set; }
    /// <summary>
    /// The drag's x in screen pixels, negative to the left.
    /// </summary>
    public float SwipeSpring { get; private set; }
    public int HeldSide { get; private set; }

    void Start()
    {
        rewired = ReInput.players.GetPlayer(RewiredConsts.Player.Player0);
    }

    void Update()
    {
        if (rewired.GetButtonDown(Action.Left) || rewired.GetButtonDown(Action.Ignore))
            OnLeft.SafeCall();
        if (rewired.GetButtonDown(Action.Right) || rewired.GetButtonDown(Action.Hug))
            OnRight.SafeCall();
        if (rewired.GetButtonDown(Action.Tap))
            OnTap.SafeCall();
        if (rewired.GetButtonDown(Action.Spell))
            OnSpell.SafeCall();

        HeldSide = MathEx.SignI(rewired.GetAxis(Action.Horizontal), axisDeadZone);

        UpdateDrag();
    }

    void UpdateDrag()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 pos = Input.mousePosition;
            if (!IsSwiping)
            {
                IsSwiping = true;
                dragStart = pos;
                dragTime = 0f;
                dragFar = 0f;
            }
            else
            {
                dragTime += Time.unscaledDeltaTime;
            }
            SwipeSpring = pos.x - dragStart.x;
            dragFar = Mathf.Max(dragFar, (pos - dragStart).magnitude);
            return;
        }

        if (!IsSwiping)
            return;

        // The event is raised before IsSwiping clears, so handlers can still reset the spring.
        if (SwipeSpring >= swipeThreshold)
            OnRight.SafeCall();
        else if (SwipeSpring <= -swipeThreshold)
            OnLeft.SafeCall();
        else if (dragTime <= tapTime && dragFar <= tapSlop)
            OnTap.SafeCall();
        else
            OnSwipeCanceled.SafeCall();

        IsSwiping = false;
        SwipeSpring = 0f;
    }
}
