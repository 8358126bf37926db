using System.Collections.Generic;

/// <summary>
/// Keeps the stack of open screens; the last one opened is on top.
/// </summary>
public class GuiMgr
{
    public class UiScreens
    {
        public readonly string Tutorial = "Tutorial";
        public readonly string QuestCompleted = "QuestCompleted";
        public readonly string NewQuest = "NewQuest";
    }

    public class MenuScreens
    {
        public readonly string Quest = "Quest";
    }

    public readonly UiScreens ScreensUi = new UiScreens();
    public readonly MenuScreens ScreensMenu = new MenuScreens();

    List<string> opened = new List<string>();

    /// <summary>
    /// Opening a screen that is already open brings it to the top.
    /// </summary>
    public void Open(string screen)
    {
        opened.Remove(screen);
        opened.Add(screen);
    }

    public void Close(string screen)
    {
        opened.Remove(screen);
    }

    public bool IsOpened(string screen)
    {
        return opened.Contains(screen);
    }

    public bool IsOnTop(string screen)
    {
        return opened.Count > 0 && opened[opened.Count - 1] == screen;
    }
}
