using System.Collections.Generic;
using Zenject;

/// <summary>
/// Deals heroes at random from RepoHeroesAll and tells whether the last one is new in this game.
/// </summary>
public class CharacterQueue
{
    [Inject] private RepoHeroesAll heroes;

    HeroStampQueue stamps = new HeroStampQueue();
    HashSet<HeroId> seen = new HashSet<HeroId>();
    List<HeroId> pool;
    QueueHeroId last = QueueHeroId.Incorrect;
    bool lastIsNew;

    public HeroStampQueue Stamps { get { return stamps; } }

    /// <summary>
    /// A game starts: no hero has been seen yet.
    /// </summary>
    public void Reset()
    {
        seen.Clear();
        stamps.Reset();
        last = QueueHeroId.Incorrect;
        lastIsNew = false;
    }

    public QueueHeroId Dequeue()
    {
        if (pool == null)
        {
            // Ids are indices into the repo; 0 is Empty.
            pool = new List<HeroId>(heroes.Count);
            for (int i = 1; i < heroes.Count; i++)
            {
                if (heroes.Get((HeroId)i) != null)
                    pool.Add((HeroId)i);
            }
        }

        if (pool.Count == 0)
            return QueueHeroId.Incorrect;

        HeroId hero = pool[UnityEngine.Random.Range(0, pool.Count)];
        last = new QueueHeroId(hero);
        lastIsNew = seen.Add(hero);
        return last;
    }

    public bool GetCurrentIsNew()
    {
        return lastIsNew;
    }

    public QueueHeroId GetLast()
    {
        return last;
    }
}
