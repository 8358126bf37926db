/*
 * Holds the player's saved state as observable fields, which other code reads, watches and changes
 * in place through the getters. Zenject fills the save provider, then calls Initialize, which asks
 * the provider to load into this object. A profile that still has no quest seed then gets one and
 * is saved at once. The field initializers are the values a profile has before anything is loaded.
 * Save hands the whole object to the same provider, which stores it under FileName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// What is kept between sessions: quest progress, the selected hero and the unlocked heroes.
/// Loaded through the save provider in Initialize.
/// </summary>
[Serializable]
public class Profile : Savable, IInitializable
{
    /// <summary>
    /// Zenject fills this after construction, so Initialize and Save only work once injection has
    /// run.
    /// </summary>
    [Inject] private ISaveProvider saver;

    [SerializeField] private Observable<int> questsCompleted = new Observable<int>(0);
    [SerializeField] private Observable<int> questsCompletedToday = new Observable<int>(0);
    [SerializeField] private QuestTypeCounters questsCompletedPerType = new QuestTypeCounters();
    [SerializeField] private Observable<int> questHero = new Observable<int>(-1);
    [SerializeField] private Observable<int> questObjective = new Observable<int>(-1);
    [SerializeField] private Observable<int> questValue = new Observable<int>(-1);
    [SerializeField] private Observable<long> questResetTime = new Observable<long>(0);
    [SerializeField] private Observable<int> questResets = new Observable<int>(0);
    /// <summary>
    /// 0 until the first load picks it.
    /// </summary>
    [SerializeField] private Observable<int> questPlayerSeed = new Observable<int>(0);
    /// <summary>
    /// The default selected hero is the one hero listed as unlocked, so a new profile selects a
    /// hero it owns.
    /// </summary>
    [SerializeField] private Observable<int> characterSelectedId = new Observable<int>((int)HeroId.Pippa);
    [SerializeField] private Observable<int> cumulativeDays = new Observable<int>(0);
    [SerializeField] private Observable<int> cumulativeHelps = new Observable<int>(0);
    [SerializeField] private Observable<int> cumulativeScore = new Observable<int>(0);
    [SerializeField] private ObservableRank heroQuestRank = new ObservableRank();
    /// <summary>
    /// A new profile starts with Pippa alone, matching the default selection.
    /// </summary>
    [SerializeField] private List<int> heroesUnlocked = new List<int> { (int)HeroId.Pippa };

    public override string FileName { get { return "profile"; } }

    public Observable<int> QuestsCompleted { get { return questsCompleted; } }
    public Observable<int> QuestsCompletedToday { get { return questsCompletedToday; } }
    public QuestTypeCounters QuestsCompletedPerType { get { return questsCompletedPerType; } }
    public Observable<int> QuestHero { get { return questHero; } }
    public Observable<int> QuestObjective { get { return questObjective; } }
    public Observable<int> QuestValue { get { return questValue; } }
    public Observable<long> QuestResetTime { get { return questResetTime; } }
    public Observable<int> QuestResets { get { return questResets; } }
    public Observable<int> QuestPlayerSeed { get { return questPlayerSeed; } }
    public Observable<int> CharacterSelectedId { get { return characterSelectedId; } }
    public Observable<int> CumulativeDays { get { return cumulativeDays; } }
    public Observable<int> CumulativeHelps { get { return cumulativeHelps; } }
    public Observable<int> CumulativeScore { get { return cumulativeScore; } }
    public ObservableRank HeroQuestRank { get { return heroQuestRank; } }
    /// <summary>
    /// Hero ids; read and written through HeroChanger.
    /// </summary>
    public List<int> HeroesUnlocked { get { return heroesUnlocked; } }

    public void Initialize()
    {
        // Loading must come first, so the check below sees a saved seed rather than the initial 0.
        saver.Load(this);

        // The seed is picked once and then kept, so the quests of this profile stay repeatable.
        if (questPlayerSeed.Value == 0)
        {
            // Range with ints excludes its upper bound, so the seed lies in 1..int.MaxValue - 1.
            // It is never 0, so the check above fires only for a profile that has no seed yet.
            questPlayerSeed.Value = UnityEngine.Random.Range(1, int.MaxValue);
            // Saving here keeps the new seed even if the session ends before any other save.
            Save();
        }
    }

    public void Save()
    {
        saver.Save(this);
    }
}
