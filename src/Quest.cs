/*
 * Data holder for one quest: objective, target hero, that hero's rank, target value, prize, and a
 * seen flag. Every field starts at a sentinel (Invalid, Incorrect, -1, false), so an unfilled
 * quest can be recognised. QuestFactory fills in one instance and hands that same object out each
 * time.
 */
using Zenject;
using SimpleMan.Extensions;
using UnityEngine;
using MEC;

public class Quest {

    private EQuestType objective = EQuestType.Invalid;

    private HeroId hero = HeroId.Incorrect;

    /// <summary>
    /// Read from the hero's quest rank in the profile; RepoQuests uses it to choose both the value
    /// multiplier and the prize.
    /// </summary>
    private int rank = -1;

    private int objectiveValue = -1;

    private int prize = -1;

    private bool seen = false;

    public EQuestType Objective {
        get {
            return objective;
        }
        set {
            objective = value;
        }
    }

    public HeroId Hero {
        get {
            return hero;
        }
        set {
            hero = value;
        }
    }

    public int Rank {
        get {
            return rank;
        }
        set {
            rank = value;
        }
    }

    /// <summary>
    /// What this means depends on Objective. For counting objectives it is the target count; for
    /// ParticularHug it holds a hero id cast to int.
    /// </summary>
    public int Value {
        get {
            return objectiveValue;
        }
        set {
            objectiveValue = value;
        }
    }
       
    public int Prize {
        get {
            return prize;
        }
        set {
            prize = value;
        }
    }

    public bool Seen {
        get {
            return seen;
        }
        set {
            seen = value;
        }
    }

    /// <summary>
    /// Seen is not included in the text.
    /// </summary>
    public override string ToString() {
        return string.Format("[Quest: objective={0} hero={1} rank={2} objectiveValue={3} prize={4}]",
                             objective,
                             hero,
                             rank,
                             objectiveValue,
                             prize);
    }
}
