/// <summary>
/// A registered prefab with the size of its pool's first reserve and its growth step.
/// </summary>
public class MetaPoolEntry<TPoolable, TContext>
{
    public TPoolable Prefab { get; private set; }
    public int Initial { get; private set; }
    public int Grow { get; private set; }

    public MetaPoolEntry(TPoolable prefab, int initial, int grow)
    {
        Prefab = prefab;
        Initial = initial;
        Grow = grow;
    }
}
