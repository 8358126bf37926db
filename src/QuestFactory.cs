/*
 * Builds and restores the single Quest instance it keeps. CreateQuest hashes the player's seed
 * together with the completed and reset counts into one number, then fills objective, hero, rank,
 * value and prize in that order: rank depends on the hero, and value depends on objective and
 * rank. RestoreQuest rebuilds the quest from saved profile fields and returns null when they fail
 * validation. Reset durations come from RepoQuests, indexed by the number of resets.
 */
using System;
using System.Collections.Generic;
using SimpleMan.Extensions;
using UnityEngine;
using Zenject;

public class QuestFactory {

    [Inject]
    private RepoQuests repo;
    [Inject]
    private Profile profile;
    [Inject]
    private HeroChanger changer;
    [Inject]
    private Difficulty difficulty;
    [Inject]
    private RepoHeroesAll heroesAll;
    [Inject]
    private RepoHeroRarity rarity;

    /// <summary>
    /// Every call returns this same object, so the controller's current quest and this field are
    /// one instance, and changes made by either side are shared.
    /// </summary>
    private Quest questCurrent;

    private List<HeroId>[] groups;

    /// <summary>
    /// A fixed seed makes identical profile inputs produce the same roll and the same shuffle
    /// order.
    /// </summary>
    private HashFunction hasher = new XXHash(789123783);

    public Quest RestoreQuest() {
        if(questCurrent == null)
            questCurrent = new Quest();

        questCurrent.Objective = (EQuestType)profile.QuestObjective.Value;
        questCurrent.Hero = (HeroId)profile.QuestHero.Value;

        // The rank is read for the saved hero before validation, so the rank check below also
        // covers the hero's stored rank.
        DecorateRank();

        questCurrent.Value = profile.QuestValue.Value;
        DecoratePrize();

        // Hero ids must lie in (Empty, heroesAll.Count) and rank in [0, MaxRank]; anything else is
        // treated as corrupted.
        if(questCurrent.Objective == EQuestType.Invalid ||
            questCurrent.Hero == HeroId.Incorrect ||
            questCurrent.Hero <= HeroId.Empty || (int)questCurrent.Hero >= heroesAll.Count ||
            questCurrent.Rank < 0 || questCurrent.Rank > ObservableRank.MaxRank ||
            questCurrent.Value < 0) {
            Debug.LogWarningFormat("Corrupted quest. Recreating. objective={0}, hero={1}, value={2}", questCurrent.Objective, questCurrent.Hero, questCurrent.Value);
            // Clearing the hero makes the following CreateQuest generate a new one, because
            // DecorateHero keeps any hero that is not Incorrect.
            questCurrent.Hero = HeroId.Incorrect;
            return null;
        }

        questCurrent.Seen = false;
        return questCurrent;
    }

    public Quest CreateQuest() {
        if(questCurrent == null)
            questCurrent = new Quest();

        // The inputs change after every completion and every reset, so each new quest gets a
        // different roll.
        int roulette = (int)hasher.GetHash(profile.QuestPlayerSeed.Value, profile.QuestsCompleted.Value, profile.QuestResets.Value);

        DecorateObjective(roulette);
        DecorateHero(roulette);
        DecorateRank();
        DecorateValue(roulette);
        DecoratePrize();

        questCurrent.Seen = false;
        return questCurrent;
    }
    
    /// <summary>
    /// The first three quests are fixed: SingleHugs, then SingleHelps, then CumulativeDays. After
    /// that it draws from the weighted table, redrawing up to 100 times to avoid repeating the
    /// previous objective; if all 100 draws match, the repeat is kept.
    /// </summary>
    private void DecorateObjective(int questSeed) {
        if(profile.QuestsCompleted.Value == 0) {
            questCurrent.Objective = EQuestType.SingleHugs;
            return;
        }

        if(profile.QuestsCompleted.Value == 1) {
            questCurrent.Objective = EQuestType.SingleHelps;
            return;
        }

        if(profile.QuestsCompleted.Value == 2) {
            questCurrent.Objective = EQuestType.CumulativeDays;
            return;
        }
        
        RandomTable<EQuestType> table = repo.GetTypeTable(questSeed);
        EQuestType previous = questCurrent.Objective;
        EQuestType current = EQuestType.Invalid;
        int count = 100;
        do {
            current = table.Get();
            count--;
        } while(current == previous && count > 0);
        
        questCurrent.Objective = current;
    }

    /// <summary>
    /// The very first quest always targets Pippa. Later quests keep the previous hero unless it was
    /// cleared to Incorrect.
    /// </summary>
    private void DecorateHero(int questSeed) {
        if(profile.QuestsCompleted.Value == 0) {
            questCurrent.Hero = HeroId.Pippa;
        }

        if(questCurrent.Hero == HeroId.Incorrect) {
            questCurrent.Hero = GenerateHero(questSeed);
        }
    }

    /// <summary>
    /// Sorts unlocked heroes with ids 1 to Capacity - 1 into buckets by quest rank, then shuffles
    /// the lowest non-empty bucket and takes its first hero. Example: if one unlocked hero has rank
    /// 0 and the rest have rank 1, that rank-0 hero is chosen.
    /// </summary>
    private HeroId GenerateHero(int questSeed) {
        int max = ObservableRank.MaxRank + 1;
        int capacity = ObservableRank.Capacity;

        if(groups == null) {
            groups = new List<HeroId>[max];

            for(int i = 0; i < max; i++) {
                groups[i] = new List<HeroId>(capacity);
            }
        } else {
            for(int i = 0; i < max; i++) {
                groups[i].Clear();
            }
        }

        for(int i = 1; i < capacity; ++i) {
            HeroId hero = (HeroId)i;

            if(changer.IsUnlocked(hero)) {
                groups[profile.HeroQuestRank.GetRank(hero)].Add(hero);
            }
        }

        for(int i = 0; i < max; ++i) {
            List<HeroId> group = groups[i];
            if(group.Count == 0)
                continue;

            group.Shuffle(hasher);
            return group[0];
        }

        Debug.LogErrorFormat("Not enough heroes");
        return  HeroId.Incorrect;
    }

    /// <summary>
    /// Value = round(difficulty for the objective's type at this type's completion count × rank
    /// multiplier), and Helps objectives use a multiplier of 1. Example: difficulty 12 with
    /// multiplier 1.5 gives 18. ParticularHug picks a target hero instead. An unknown objective
    /// logs an error and leaves Value unchanged.
    /// </summary>
    private void DecorateValue(int questSeed) {
        bool targetHug = false;

        DifficultyParam.EType type = DifficultyParam.EType.Unknown;
        switch(questCurrent.Objective) {
            case EQuestType.CumulativeHugs:
                type = DifficultyParam.EType.CumulativeHugs;
                break;
            case EQuestType.SingleHugs:
                type = DifficultyParam.EType.SingleHugs;
                break;

            case EQuestType.CumulativeDays:
                type = DifficultyParam.EType.CumulativeDays;
                break;
            case EQuestType.SingleDays:
                type = DifficultyParam.EType.SingleDays;
                break;

            case EQuestType.CumulativeHelps:
                type = DifficultyParam.EType.CumulativeHelps;
                break;
            case EQuestType.SingleHelps:
                type = DifficultyParam.EType.SingleHelps;
                break;

            case EQuestType.ParticularHug:
                targetHug = true;
                break;

            default:
                Debug.LogErrorFormat("Not implemented for Objective: {0}", questCurrent.Objective);
                return;
        }
        
        int typeCurrentLvl = profile.QuestsCompletedPerType.Get(questCurrent.Objective).Value;
        float questMultiplier = repo.LevelMultiplier(questCurrent.Rank);

        if(questCurrent.Objective == EQuestType.SingleHelps ||
            questCurrent.Objective == EQuestType.CumulativeHelps)
            questMultiplier = 1f;

        if(targetHug) {
            DecorateTargetHero(typeCurrentLvl);
        }
        else {
            questCurrent.Value = Mathf.RoundToInt(difficulty.GetValue(type, typeCurrentLvl) * questMultiplier);
        }
    }

    private void DecoratePrize() {
        questCurrent.Prize = repo.GetPrize(questCurrent.Rank);
    }

    /// <summary>
    /// The hero is picked with UnityEngine.Random rather than the hasher, so it does not follow
    /// from the quest seed. If the table yields null, Value keeps its previous content.
    /// </summary>
    private void DecorateTargetHero(int lvl) {
        RepoHeroes repo = rarity.GetQuestTargetTable(questCurrent.Rank, lvl).Get();

        if(repo != null) {
            CharacterSettings character = repo.GetByIndex(UnityEngine.Random.Range(0, repo.Count));
            questCurrent.Value = (int)character.GlobalID;
        }
    }

    private void DecorateRank() {
        questCurrent.Rank = profile.HeroQuestRank.GetRank(questCurrent.Hero);
    }
    #region Time Prediction
    /// <summary>
    /// Returns 0 until a quest has been completed. After that it is the cooldown for the current
    /// reset count, floored to whole seconds.
    /// </summary>
    public int TimeToReset {
        get {
            if(profile.QuestsCompleted.Value == 0) {
                return 0;
            }

            return Mathf.FloorToInt(repo.GetResetTime(profile.QuestResets.Value));
        }
    }
    #endregion
}
