/// <summary>
/// Raises a GameEvent only when something is subscribed to it.
/// </summary>
public static class GameEventEx
{
    public static void SafeCall(this GameEvent e)
    {
        if (e != null)
        {
            e();
        }
    }

    public static void SafeCall<T>(this GameEvent<T> e, T arg)
    {
        if (e != null)
        {
            e(arg);
        }
    }
}
