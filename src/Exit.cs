using UnityEngine;

/// <summary>
/// True once the application is quitting, so OnDestroy handlers can skip work on objects already
/// gone.
/// </summary>
public static class Exit
{
    public static bool IsExiting { get; private set; }

    static Exit()
    {
        Application.quitting += () => IsExiting = true;
    }
}
