/// <summary>
/// Which on-screen arrows are shown as held.
/// </summary>
public class ArrowKeysEvents
{
    public Observable<bool> PushIsDown = new Observable<bool>(false);
    public Observable<bool> LeftIsDown = new Observable<bool>(false);
    public Observable<bool> RightIsDown = new Observable<bool>(false);

    public void ResetAll()
    {
        PushIsDown.Value = false;
        LeftIsDown.Value = false;
        RightIsDown.Value = false;
    }
}
