/*
 * Runs the game end to end through a GameHost. Each test puts the game state machine into
 * Gameplay, runs frames until a condition holds or a time limit passes, presses input actions, and
 * checks the player, the stamp queue, the mode machine and the saved profile. FlowTest holds the
 * shared helpers: waiting for the input window, answering characters, running out the mode timer,
 * and reading private stamp lists by reflection. Reboot starts a second host on the same data, so
 * tests can check what a session saved. The test classes cover the main mode, mode switching and
 * pause, and quest progress and persistence.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using S = HeroStampQueue.EState;
using M = EGameplayModeState;

public abstract class FlowTest : HostTest
{
    /// <summary>
    /// Each shortcut looks up the current Host on every use, so after Reboot replaces Host these
    /// shortcuts return the new session's objects.
    /// </summary>
    protected GameFsm Fsm => Host.Get<GameFsm>();
    protected GameplayModeFsm Mode => Host.Get<GameplayModeFsm>();
    protected GameplayModeController Ctrl => Host.Get<GameplayModeController>();
    protected Player Player => Host.Get<Player>();
    protected QuestCtrl Quest => Host.Get<QuestCtrl>();
    protected Profile Profile => Host.Get<Profile>();

    protected void Play() => Fsm.ChangeState(EGameState.Gameplay);
    /// <summary>
    /// A condition that is never true makes RunUntil simply run frames for s seconds; its false
    /// result is ignored.
    /// </summary>
    protected void Wait(float s) => Host.RunUntil(() => false, s);
    protected void Act(bool right) => Host.Press(right ? RewiredConsts.Action.Right : RewiredConsts.Action.Left);

    // The strategy takes the input flag on its next LateTick, hence the extra frame.
    protected void PlayUntilInput()
    {
        // Fails the test if input is still not allowed after 10 seconds of running.
        Assert.True(Host.RunUntil(() => Ctrl.CalcIsInputAllowed, 10f));
        Host.Frame();
    }

    // Answers right until the character on stage is new (or seen); fails after 30 characters.
    protected void PlayTo(bool isNew)
    {
        // IsRightCorrect is true when right is the correct answer for the character on stage, that
        // is, when the character is new. The loop stops once this matches isNew. Each pass gives
        // the correct answer, so the game goes on: a seen character is sent left, a new one is
        // hugged.
        int n = 0;
        for (PlayUntilInput(); Ctrl.IsRightCorrect != isNew; PlayUntilInput())
        {
            // ++n counts the characters answered so far, so the test fails on the 30th character
            // of the wrong kind.
            Assert.True(++n < 30, "no " + (isNew ? "new" : "seen") + " character in 30");
            Act(Ctrl.IsRightCorrect);
        }
    }

    // Returns on the frame the hug is scored.
    protected void Hug()
    {
        // The score is read before PlayTo. The seen characters that PlayTo sends left walk away
        // without scoring, so the next rise in score comes from this hug.
        int score = Player.Score.Value;
        PlayTo(true);
        Act(true);
        Assert.True(Host.RunUntil(() => Player.Score.Value > score, 5f));
    }

    // Ends the current mode's time (the day in the main mode, the minigame's in a minigame).
    protected void EndMode()
    {
        // Replaces the running timer with a Normal timer of 0.01 seconds; the following frame lets
        // that time run out.
        Host.Get<TimerController>().SetupTimer(TimerController.EMode.Normal, 0.01f);
        Host.Frame();
    }

    protected List<S> Stamps() => StampField<S>("states");
    /// <summary>
    /// The value comes from HeroStampQueue's private field by reflection and is the live list, not
    /// a copy. Callers that compare before and after an action must copy it first, as
    /// WrongChoiceEitherWayEndsTheGame does.
    /// </summary>
    protected List<T> StampField<T>(string name) => (List<T>)typeof(HeroStampQueue)
        .GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Host.Get<CharacterQueue>().Stamps);

    // A new host in the same profile folder, as the next session of the game.
    protected GameHost Reboot()
    {
        // The old host is disposed before a new one is built on the same Data. Tests that change
        // saved values by hand call Profile.Save() before rebooting.
        Host.Dispose();
        return Host = new GameHost(Data);
    }
}

public class FlowMainModeTests : FlowTest
{
    [Fact]
    public void RightHugsNewLeftWalksSeenAway()
    {
        int hugged = 0, away = 0;
        // Event counters, so the test can check that each answer raises exactly one outcome.
        Ctrl.OnHugged += () => hugged++;
        Ctrl.OnWalkedAway += () => away++;
        Play();
        Hug();
        Assert.Equal(1, Player.Score.Value);
        Assert.Equal(1, hugged);
        // The first hug leaves one Single stamp in the queue.
        Assert.Equal(new[] { S.Single }, Stamps());

        PlayTo(false);
        // n is the index the next stamp will take, so Stamps()[n] below is the stamp of the
        // character that walks away.
        int score = Player.Score.Value, round = Player.Round.Value, n = Stamps().Count;
        away = 0;
        Act(false);
        Assert.True(Host.RunUntil(() => away == 1, 5f));
        Assert.Equal(score, Player.Score.Value);
        // Walking away moves the round on but leaves the score as it was.
        Assert.Equal(round + 1, Player.Round.Value);
        Assert.Equal(S.Single, Stamps()[n]);
        PlayUntilInput();
        Assert.Equal(EGameState.Gameplay, Fsm.CurrentState);
    }

    [Fact]
    public void WrongChoiceEitherWayEndsTheGame()
    {
        Play();
        PlayUntilInput();
        // The first character is new, so pressing left is the wrong answer.
        Assert.True(Ctrl.IsRightCorrect);
        Act(false);
        Assert.True(Host.RunUntil(() => Fsm.CurrentState == EGameState.GameOver, 2f));
        // A wrong left on a new character ends the game and leaves a Gray stamp.
        Assert.Equal(new[] { S.Gray }, Stamps());

        Fsm.ChangeState(EGameState.Menu);
        Play();
        PlayTo(false);
        int score = Player.Score.Value;
        // The seen character's own stamp turns LeftRight; no stamp is added.
        List<S> stamps = new List<S>(Stamps());
        // The private ids list is indexed in step with the states list. The last entry for the
        // character on stage marks which copied stamp should become LeftRight.
        stamps[StampField<QueueHeroId>("ids").LastIndexOf(Host.Get<CharacterQueue>().GetLast())] = S.LeftRight;
        Act(true);
        Assert.True(Host.RunUntil(() => Fsm.CurrentState == EGameState.GameOver, 2f));
        Assert.Equal(score, Player.Score.Value);
        Assert.Equal(stamps, Stamps());
    }
}

public class FlowModeTests : FlowTest
{
    [Fact]
    public void ContinueCompletesAfterHalfASecond()
    {
        Play();
        PlayUntilInput();
        // The first EndMode ends the day and enters a minigame. The second ends the minigame and
        // enters Continue.
        EndMode();
        Assert.True(Mode.IsMinigame(Mode.CurrentState));
        EndMode();
        Assert.Equal(M.Continue, Mode.CurrentState);
        // After 0.4 s the mode is still Continue and the day is still 1. Within the next 0.2 s it
        // switches to OneCharacter and the day becomes 2.
        Wait(0.4f);
        Assert.Equal(M.Continue, Mode.CurrentState);
        Assert.Equal(1, Player.Day.Value);
        Assert.True(Host.RunUntil(() => Mode.CurrentState == M.OneCharacter, 0.2f));
        Assert.Equal(2, Player.Day.Value);
    }

    [Fact]
    public void CloversAreBankedOnlyWhenLeavingAMinigame()
    {
        Play();
        PlayUntilInput();
        // The 5 clovers set in the main mode are dropped when the minigame starts: none are banked
        // and the minigame counter is zeroed. The 7 set inside the minigame are banked when it
        // ends.
        Player.CloversInMinigame.Value = 5;
        EndMode();
        Assert.True(Mode.IsMinigame(Mode.CurrentState));
        Assert.Equal(0, Player.CloversPicked.Value);
        Assert.Equal(0, Player.CloversInMinigame.Value);

        Player.CloversInMinigame.Value = 7;
        EndMode();
        Assert.Equal(M.Continue, Mode.CurrentState);
        Assert.Equal(7, Player.CloversPicked.Value);
        Assert.Equal(0, Player.CloversInMinigame.Value);
    }

    [Fact]
    public void RandomMinigameDoesNotRepeatTheLastOne()
    {
        M last = Ctrl.GetRandomMinigame();
        // 30 draws in a row must all be minigames, with no two consecutive draws equal.
        for (int i = 0; i < 30; i++)
        {
            M next = Ctrl.GetRandomMinigame();
            Assert.True(Mode.IsMinigame(next));
            Assert.NotEqual(last, next);
            last = next;
        }
        // A table with one minigame gives it again.
        GameHost.Set(Host.Get<RepoModeChance>(), "modes", new[] { M.Rain });
        GameHost.Set(Host.Get<RepoModeChance>(), "weights", new[] { 1f });
        Assert.Equal(M.Rain, Ctrl.GetRandomMinigame());
        Assert.Equal(M.Rain, Ctrl.GetRandomMinigame());
    }

    [Fact]
    public void PauseStopsTickAndInput()
    {
        TimerController timer = Host.Get<TimerController>();
        Play();
        PlayUntilInput();
        Ctrl.IsPaused = true;
        // One frame lets the pause take effect before the timer value is sampled. The press and
        // the 1 s wait that follow must change neither the round nor the timer.
        Host.Frame();
        float time = timer.TimeNormalized;
        Act(true);
        Wait(1f);
        Assert.Equal(0, Player.Round.Value);
        Assert.Equal(time, timer.TimeNormalized);

        Ctrl.IsPaused = false;
        Host.Frame();
        Act(true);
        // Once unpaused, the press counts: Round is 1 right after it.
        Assert.Equal(1, Player.Round.Value);
        // Pausing again while the hug plays: the kiss still finishes, but the score rises only on
        // the frame after unpausing.
        Ctrl.IsPaused = true;
        Assert.True(Host.RunUntil(() => Ctrl.HeroOther.Value.IsKissed, 3f));
        Host.Frame();
        Assert.Equal(0, Player.Score.Value);
        Ctrl.IsPaused = false;
        Host.Frame();
        Assert.Equal(1, Player.Score.Value);
    }

    [Fact]
    public void TutorialOnlySpringsBackAWrongSwipe()
    {
        GuiMgr gui = Host.Get<GuiMgr>();
        Play();
        PlayUntilInput();
        Assert.True(Ctrl.IsRightCorrect);
        gui.Open(gui.ScreensUi.Tutorial);
        // Dragging from x 500 to x 300 (200 pixels left) pulls the character below a spring
        // displacement of -1. Left is the wrong answer here, yet the release only springs the
        // character back to 0: no round, no stamp, no game over.
        Input.mousePosition = new Vector3(500f, 0f, 0f);
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.mousePosition = new Vector3(300f, 0f, 0f);
        Wait(0.1f);
        Assert.True(Player.Character.SpringDisplacement < -1f);
        Input.SetMouseButton(0, false);
        Wait(0.5f);
        Assert.Equal(0f, Player.Character.SpringDisplacement);
        Assert.Equal(0, Player.Round.Value);
        Assert.Empty(Stamps());
        Assert.Equal(EGameState.Gameplay, Fsm.CurrentState);

        // A right press still counts while the tutorial is open.
        Act(true);
        Assert.Equal(1, Player.Round.Value);
    }
}

public class FlowQuestTests : FlowTest
{
    [Fact]
    public void HugsCompleteTheFirstQuestWhichIsSaved()
    {
        Quest q = Quest.Current;
        // The first quest is SingleHugs for Pippa; it needs q.Value hugs.
        Assert.Equal((EQuestType.SingleHugs, HeroId.Pippa), (q.Objective, q.Hero));
        int prize = q.Prize;
        Play();
        for (int i = q.Value; i > 0; i--)
            Hug();
        // Completion is not yet counted 0.05 s after the last hug, but is counted within the next
        // 0.1 s.
        Wait(0.05f);
        Assert.Equal(0, Profile.QuestsCompleted.Value);
        Assert.True(Host.RunUntil(() => Profile.QuestsCompleted.Value == 1, 0.1f));
        Assert.Equal(prize, Player.CloversPicked.Value);
        // Completing the quest pays the prize in clovers, promotes Pippa to rank 1 and moves on to
        // a SingleHelps quest.
        Assert.Equal(1, Profile.HeroQuestRank.GetRank(HeroId.Pippa));
        Assert.Equal(EQuestType.SingleHelps, Quest.Current.Objective);
        int value = Quest.Current.Value;

        GameHost next = Reboot();
        Profile p = next.Get<Profile>();
        // The rebooted session restores the count, the rank and the new quest with the same value.
        q = next.Get<QuestCtrl>().Current;
        Assert.Equal(1, p.QuestsCompleted.Value);
        Assert.Equal(1, p.HeroQuestRank.GetRank(HeroId.Pippa));
        Assert.Equal((EQuestType.SingleHelps, HeroId.Pippa, value), (q.Objective, q.Hero, q.Value));
    }

    [Fact]
    public void PrizeWaitsForTheMainMode()
    {
        Play();
        for (int i = Quest.Current.Value; i > 0; i--)
            Hug();
        // The goal is met during the day. The day then ends into a minigame, and the minigame ends
        // into Continue. The quest completes only after OneCharacter starts again.
        EndMode();
        Wait(1f);
        EndMode();
        Assert.Equal(M.Continue, Mode.CurrentState);
        Assert.Equal(0, Profile.QuestsCompleted.Value);
        Assert.True(Host.RunUntil(() => Mode.CurrentState == M.OneCharacter, 1f));
        Assert.True(Host.RunUntil(() => Profile.QuestsCompleted.Value == 1, 0.2f));
    }

    [Fact]
    public void DailyCapStopsProgress()
    {
        // With today's completions already at the cap, meeting the goal neither completes the
        // quest nor pays clovers.
        Profile.QuestsCompletedToday.Value = ObservableRank.MaxRank;
        Play();
        for (int i = Quest.Current.Value; i > 0; i--)
            Hug();
        Wait(0.5f);
        Assert.Equal(0, Profile.QuestsCompleted.Value);
        Assert.Equal(0, Player.CloversPicked.Value);
    }

    [Fact]
    public void QuestsResetAfterTheirTimeOnEnteringMenu()
    {
        int made = 0;
        Quest.OnNewQuest += () => made++;
        Profile.QuestsCompleted.Value = 1;
        Profile.QuestsCompletedToday.Value = ObservableRank.MaxRank;
        // A reset time an hour ahead: entering the menu creates no quest and records no reset.
        Profile.QuestResetTime.Value = Timestamp.InFuture(TimeSpan.FromHours(1));
        Fsm.ChangeState(EGameState.Menu);
        Assert.Equal((0, 0, EQuestType.SingleHugs), (made, Profile.QuestResets.Value, Quest.Current.Objective));

        // A reset time already past: entering the menu makes one new quest, counts one reset, sets
        // the next reset time in the future and clears CompletedToday.
        Profile.QuestResetTime.Value = Timestamp.Now() - 1;
        Fsm.ChangeState(EGameState.Menu);
        Assert.Equal((1, 1, EQuestType.SingleHelps), (made, Profile.QuestResets.Value, Quest.Current.Objective));
        Assert.True(Profile.QuestResetTime.Value > Timestamp.Now());
        Assert.False(Quest.CompletedToday);
    }

    // The next session starts with this saved quest and selected hero; a new hero each time keeps
    // its rank valid.
    void SetQuest(EQuestType type, int value, HeroId hero, HeroId selected)
    {
        Profile.QuestObjective.Value = (int)type;
        Profile.QuestValue.Value = value;
        Profile.QuestHero.Value = (int)hero;
        Profile.CharacterSelectedId.Value = (int)selected;
        // The completion counts are zeroed so that Completed() sees the next completion as 1 and
        // the daily cap does not block it.
        Profile.QuestsCompleted.Value = 0;
        Profile.QuestsCompletedToday.Value = 0;
        Profile.Save();
        Reboot();
        Assert.Equal((type, hero, value), (Quest.Current.Objective, Quest.Current.Hero, Quest.Current.Value));
    }

    /// <summary>
    /// Waits up to 0.3 s for the first completion; false means none came in that time.
    /// </summary>
    bool Completed() => Host.RunUntil(() => Profile.QuestsCompleted.Value == 1, 0.3f);
    /// <summary>
    /// A help is the Spell action.
    /// </summary>
    void Help() => Host.Press(RewiredConsts.Action.Spell);

    // A day in the main mode, its minigame and Continue.
    void Day()
    {
        // Two EndMode calls end the day and then the minigame. Waiting for OneCharacter lets
        // Continue finish and the next day begin.
        PlayUntilInput();
        EndMode();
        EndMode();
        Assert.True(Host.RunUntil(() => Mode.CurrentState == M.OneCharacter, 1f));
    }

    [Fact]
    public void EachObjectiveCountsOnlyItsOwnProgressForTheQuestHero()
    {
        // Another hero selected: no progress.
        SetQuest(EQuestType.SingleHelps, 1, (HeroId)2, HeroId.Pippa);
        Play();
        // The quest is for hero 2 while Pippa is selected, so a help does not complete it.
        PlayUntilInput();
        Help();
        Assert.False(Completed());

        // Single counters: one short of the value is not enough.
        foreach ((EQuestType type, Action act, HeroId hero) in new (EQuestType, Action, HeroId)[] {
            (EQuestType.SingleHelps, Help, (HeroId)2), (EQuestType.SingleDays, Day, (HeroId)3) })
        {
            SetQuest(type, 2, hero, hero);
            Play();
            PlayUntilInput();
            // With a value of 2, one action leaves the quest open and the second completes it.
            act();
            Assert.False(Completed());
            act();
            Assert.True(Completed());
        }

        // A help past the goal while the prize waits pays it once.
        SetQuest(EQuestType.SingleHelps, 1, (HeroId)2, (HeroId)2);
        Play();
        PlayUntilInput();
        Help();
        Help();
        Assert.True(Completed());
        Wait(0.3f);
        Assert.Equal(1, Profile.QuestsCompleted.Value);

        // Cumulative counters are kept across games and reset on completion.
        foreach ((EQuestType type, Action act, Func<int> counter, HeroId hero) in new (EQuestType, Action, Func<int>, HeroId)[] {
            (EQuestType.CumulativeHugs, Hug, () => Profile.CumulativeScore.Value, (HeroId)4),
            (EQuestType.CumulativeHelps, Help, () => Profile.CumulativeHelps.Value, (HeroId)5),
            (EQuestType.CumulativeDays, Day, () => Profile.CumulativeDays.Value, (HeroId)6) })
        {
            SetQuest(type, 2, hero, hero);
            Play();
            PlayUntilInput();
            // Going to the menu between the two actions keeps the cumulative counter at 1, so
            // progress carries over between games. Completion sets it back to 0.
            act();
            Fsm.ChangeState(EGameState.Menu);
            Assert.Equal(1, counter());
            Play();
            PlayUntilInput();
            act();
            Assert.True(Completed());
            Assert.Equal(0, counter());
        }

        // ParticularHug: only a hug of the hero in Value completes it.
        SetQuest(EQuestType.ParticularHug, 0, (HeroId)7, (HeroId)7);
        HeroId hugged = HeroId.Incorrect;
        // Records each hugged hero, so the loop below can stop at the target.
        Player.OnHuggedSomeone += h => hugged = h.Hero;
        Play();
        PlayUntilInput();
        // The target is the next of the 8 heroes after the first one on stage.
        Quest.Current.Value = (int)Host.Get<CharacterQueue>().GetLast().Hero % 8 + 1;
        Hug();
        Assert.False(Completed());
        // Keeps hugging until the last hero hugged is the target in Value.
        while (hugged != (HeroId)Quest.Current.Value)
            Hug();
        Assert.True(Completed());
    }

    [Fact]
    public void SavedQuestIsRestoredOrRecreatedWhenCorrupted()
    {
        // A hero at the top rank is valid.
        for (int i = 0; i < ObservableRank.MaxRank; i++)
            Profile.HeroQuestRank.Promote((HeroId)2);
        Profile.QuestHero.Value = 2;
        Profile.QuestObjective.Value = (int)EQuestType.SingleDays;
        Profile.QuestValue.Value = 4;
        Profile.Save();
        GameHost next = Reboot();
        Quest q = next.Get<QuestCtrl>().Current;
        Assert.Equal((EQuestType.SingleDays, (HeroId)2, 4), (q.Objective, q.Hero, q.Value));

        // Hero 99 before any completed quest: the reboot falls back to the first quest, SingleHugs
        // for Pippa, and also writes Pippa back to the profile.
        next.Get<Profile>().QuestHero.Value = 99;
        next.Get<Profile>().Save();
        next = Reboot();
        q = next.Get<QuestCtrl>().Current;
        Assert.Equal((EQuestType.SingleHugs, HeroId.Pippa), (q.Objective, q.Hero));
        Assert.Equal((int)HeroId.Pippa, next.Get<Profile>().QuestHero.Value);

        // After the first quest the hero carries over, so the corrupt one must not.
        next.Get<Profile>().QuestsCompleted.Value = 1;
        next.Get<Profile>().QuestHero.Value = 77;
        next.Get<Profile>().QuestResetTime.Value = Timestamp.InFuture(TimeSpan.FromHours(1));
        next.Get<Profile>().Save();
        next = Reboot();
        q = next.Get<QuestCtrl>().Current;
        // The hero must lie above Empty and below the number of heroes in RepoHeroesAll; the
        // message shows the quest when it does not.
        Assert.True(q.Hero > HeroId.Empty && (int)q.Hero < next.Get<RepoHeroesAll>().Count, q.ToString());
        // A restore keeps the running reset timer.
        long reset = Timestamp.InFuture(TimeSpan.FromMinutes(1));
        next.Get<Profile>().QuestResetTime.Value = reset;
        next.Get<Profile>().Save();
        // Log captures what the reboot logs. A valid saved quest is restored without a "Corrupted
        // quest" message, keeping both its hero and the saved reset time.
        Assert.DoesNotContain("Corrupted quest", Log(() => next = Reboot()));
        Assert.Equal(q.Hero, next.Get<QuestCtrl>().Current.Hero);
        Assert.Equal(reset, next.Get<Profile>().QuestResetTime.Value);
    }
}
