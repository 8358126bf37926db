/// <summary>
/// The state of one game: the player's hero, day, round, score and clovers.
/// </summary>
public class Player
{
    /// <summary>
    /// Day starts at 1 and NewDay adds one; GameplayModeFsm then loads world Day - 1, so day 1
    /// plays world 0.
    /// </summary>
    public Observable<int> Day = new Observable<int>(1);
    public Observable<int> Round = new Observable<int>(0);
    public Observable<int> Score = new Observable<int>(0);
    public Observable<int> DaysPlayed = new Observable<int>(0);
    public Observable<int> HelpsUsed = new Observable<int>(0);
    public Observable<int> CloversInMinigame = new Observable<int>(0);
    /// <summary>
    /// ResetState leaves this value alone, so it keeps growing across games.
    /// </summary>
    public Observable<int> CloversPicked = new Observable<int>(0);

    public event GameEvent<string> OnNewDay;
    public event GameEvent OnScore;
    public event GameEvent OnHelp;
    public event GameEvent<QueueHeroId> OnHuggedSomeone;

    public CharacterCtrl Character { get; set; }

    /// <summary>
    /// A new game; the clovers picked are kept.
    /// </summary>
    public void ResetState()
    {
        // Each assignment raises OnChanged even when the value does not change, so listeners
        // always hear the reset.
        Day.Value = 1;
        Round.Value = 0;
        Score.Value = 0;
        DaysPlayed.Value = 0;
        HelpsUsed.Value = 0;
        CloversInMinigame.Value = 0;
    }

    public void NewDay(string worldName)
    {
        // DaysPlayed starts at 0 and Day starts at 1, so DaysPlayed stays one below Day until the
        // next reset.
        Day.Value++;
        DaysPlayed.Value++;
        OnNewDay.SafeCall(worldName);
    }

    public void UseHelp()
    {
        HelpsUsed.Value++;
        OnHelp.SafeCall();
    }

    public void Acted()
    {
        Round.Value++;
    }

    public void HuggedSomeone(QueueHeroId hero)
    {
        // Score is updated before the events fire, so handlers read the new total.
        Score.Value++;
        OnScore.SafeCall();
        OnHuggedSomeone.SafeCall(hero);
    }

    public void AddQuestClovers(int clovers)
    {
        CloversPicked.Value += clovers;
    }
}
