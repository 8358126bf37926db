using Zenject;

/// <summary>
/// The tutorial is a GUI screen; the first right action of the player closes it.
/// </summary>
public class TutorialController
{
    [Inject] private GuiMgr gui;

    public bool IsOpen { get { return gui.IsOpened(gui.ScreensUi.Tutorial); } }

    public void Next()
    {
        gui.Close(gui.ScreensUi.Tutorial);
    }
}
