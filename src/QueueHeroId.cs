using System;

/// <summary>
/// A hero dealt by the CharacterQueue; two are equal when they name the same hero.
/// </summary>
public struct QueueHeroId : IEquatable<QueueHeroId>
{
    public static readonly QueueHeroId Incorrect = new QueueHeroId(HeroId.Incorrect);

    public HeroId Hero;

    public QueueHeroId(HeroId hero)
    {
        Hero = hero;
    }

    public bool Equals(QueueHeroId other)
    {
        return Hero == other.Hero;
    }

    public override bool Equals(object obj)
    {
        return obj is QueueHeroId && Equals((QueueHeroId)obj);
    }

    public override int GetHashCode()
    {
        return (int)Hero;
    }

    public override string ToString()
    {
        return Hero.ToString();
    }
}
