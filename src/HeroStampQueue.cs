using System.Collections.Generic;

/// <summary>
/// The stamps of the heroes met this day, in order: how each was answered.
/// </summary>
public class HeroStampQueue
{
    public enum EState
    {
        Gray,
        Single,
        LeftRight,
    }

    List<QueueHeroId> ids = new List<QueueHeroId>();
    List<EState> states = new List<EState>();

    public void Reset()
    {
        ids.Clear();
        states.Clear();
    }

    public void Add(QueueHeroId id, EState state)
    {
        ids.Add(id);
        states.Add(state);
    }

    /// <summary>
    /// Changes the latest stamp of that hero; nothing happens when it has none.
    /// </summary>
    public void Change(QueueHeroId id, EState state)
    {
        int i = ids.LastIndexOf(id);
        if (i >= 0)
            states[i] = state;
    }
}
