using System.Collections.Generic;

/// <summary>
/// A list of handlers that can be added and removed with + and -, and asked whether it holds one.
/// </summary>
public class EventList<T>
{
    public delegate void Handler(T arg);

    List<Handler> handlers = new List<Handler>();

    public static EventList<T> operator +(EventList<T> list, Handler handler)
    {
        list.handlers.Add(handler);
        return list;
    }

    public static EventList<T> operator -(EventList<T> list, Handler handler)
    {
        list.handlers.Remove(handler);
        return list;
    }

    public bool Contains(Handler handler)
    {
        return handlers.Contains(handler);
    }

    public void Invoke(T arg)
    {
        // A copy, so a handler may unsubscribe while the event runs.
        Handler[] copy = handlers.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            copy[i](arg);
        }
    }
}
