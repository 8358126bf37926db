using Zenject;

/// <summary>
/// Keeps the profile's unlocked heroes: a hero met in play is unlocked.
/// </summary>
public class HeroChanger
{
    [Inject] private Profile profile;

    public void See(HeroId hero)
    {
        if (hero <= HeroId.Empty || IsUnlocked(hero))
            return;

        profile.HeroesUnlocked.Add((int)hero);
        profile.Save();
    }

    public bool IsUnlocked(HeroId hero)
    {
        return profile.HeroesUnlocked.Contains((int)hero);
    }
}
