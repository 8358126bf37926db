/*
 * Keeps one observable completion counter per quest type. Get hands out the counter object itself,
 * so callers increment or watch it in place. Each of the seven handled types has its own field,
 * and the counters are serialized together with the profile that owns them.
 */
using System;
using UnityEngine;

/// <summary>
/// Completed quests per EQuestType.
/// </summary>
[Serializable]
public class QuestTypeCounters
{
    [SerializeField] private Observable<int> cumulativeHugs = new Observable<int>(0);
    [SerializeField] private Observable<int> cumulativeHelps = new Observable<int>(0);
    [SerializeField] private Observable<int> cumulativeDays = new Observable<int>(0);
    [SerializeField] private Observable<int> singleHugs = new Observable<int>(0);
    [SerializeField] private Observable<int> singleHelps = new Observable<int>(0);
    [SerializeField] private Observable<int> singleDays = new Observable<int>(0);
    [SerializeField] private Observable<int> particularHug = new Observable<int>(0);

    public Observable<int> Get(EQuestType type)
    {
        switch (type)
        {
            case EQuestType.CumulativeHugs: return cumulativeHugs;
            case EQuestType.CumulativeHelps: return cumulativeHelps;
            case EQuestType.CumulativeDays: return cumulativeDays;
            case EQuestType.SingleHugs: return singleHugs;
            case EQuestType.SingleHelps: return singleHelps;
            case EQuestType.SingleDays: return singleDays;
            case EQuestType.ParticularHug: return particularHug;
            default:
                // An EQuestType value without a case lands here and gives null, so a new quest
                // type needs its own field and case.
                Debug.LogErrorFormat("No counter for quest type: {0}", type);
                return null;
        }
    }
}
