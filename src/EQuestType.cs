/// <summary>
/// Quest types grouped by tens: cumulative at 0 to 2, single at 10 to 12, particular hug at 20,
/// Invalid at -1.
/// </summary>
public enum EQuestType
{
    Invalid                     = -1,
    CumulativeHugs              = 0,
    CumulativeHelps             = 1,
    CumulativeDays              = 2,

    SingleHugs                  = 10,
    SingleHelps                 = 11,
    SingleDays                  = 12,

    ParticularHug               = 20,
}
