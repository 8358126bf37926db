/*
 * Tracks progress on the current quest and pays it out. Initialize hooks the game state machine.
 * Entering Gameplay with a quest resets the per-run counters and, if the selected character is the
 * quest hero and the daily limit is not reached, subscribes to player events and cumulative
 * profile events; leaving Gameplay unsubscribes. Player events raise either per-run counters or
 * cumulative profile values, and reaching the target calls QuestCompleted, which defers the payout
 * in a coroutine. CheckQuestsReset is the start-up entry point: it either starts a new day once
 * the reset time has passed or restores the saved quest.
 */
using System;
using Zenject;
using SimpleMan.Extensions;
using UnityEngine;
using MEC;
using System.Collections.Generic;

public class QuestCtrl : IInitializable {

    public event GameEvent OnQuestCompleted;
    public event GameEvent OnNewQuest;

    [Inject]
    private GameFsm fsm;
    [Inject]
    private Profile profile;
    [Inject]
    private QuestFactory factory;
    [Inject]
    private Player player;
    [Inject]
    private GuiMgr gui;
    [Inject]
    private SynthPlayer synths;

    /// <summary>
    /// Counters for the Single* objectives. They cover one gameplay session only and are zeroed on
    /// entering Gameplay and when a quest is created.
    /// </summary>
    private int singleScore = 0;
    private int singleDays = 0;
    private int singleHelps = 0;
    // Set while a completion waits to be paid, so later progress events start no second payout.
    private bool completing = false;
    
    /// <summary>
    /// Set from outside this class; during Gameplay the payout waits until it equals OneCharacter.
    /// </summary>
    public EGameplayModeState ModeHack;

    public int SingleScore {
        get {
            return singleScore;
        }
    }

    public int SingleDays {
        get {
            return singleDays;
        }
    }

    public int SingleHelps {
        get {
            return singleHelps;
        }
    }

    private Quest current;

    public Quest Current {
        get {
            return current;
        }
    }

    /// <summary>
    /// The daily cap equals ObservableRank.MaxRank, so once that many quests are done today, every
    /// progress handler returns early.
    /// </summary>
    public bool CompletedToday {
        get {
            return profile.QuestsCompletedToday.Value >= ObservableRank.MaxRank;
        }
    }

    /// <summary>
    /// Returns false outside Gameplay without asking the GUI.
    /// </summary>
    private bool TutorialIsOpen {
        get {
            if(fsm.CurrentState != EGameState.Gameplay)
                return false;

            return gui.IsOnTop(gui.ScreensUi.Tutorial);
        }
    }

    public bool IsOpen {
        get {
            if(fsm.CurrentState == EGameState.Menu)
                return gui.IsOpened(gui.ScreensMenu.Quest);

            return gui.IsOpened(gui.ScreensUi.QuestCompleted) || gui.IsOpened(gui.ScreensUi.NewQuest);
        }
    }
        
    /// <summary>
    /// The handlers are stored in fields so that the exact same instances can later be checked with
    /// Contains and removed in Fsm_OnStateExit.
    /// </summary>
    void IInitializable.Initialize() {

        CumulativeDays_OnChanged_Handler = new EventList<int>.Handler(CumulativeDays_OnChanged);
        CumulativeHelps_OnChanged_Handler = new EventList<int>.Handler(CumulativeHelps_OnChanged);
        CumulativeScore_OnChanged_Handler = new EventList<int>.Handler(CumulativeScore_OnChanged);

        fsm.OnStateEnter += Fsm_OnStateEnter;
        fsm.OnStateExit += Fsm_OnStateExit;
    }

    private void Fsm_OnStateEnter(EGameState state) {
        if(current != null && state == EGameState.Gameplay) {
            singleScore = 0;
            singleDays = 0;
            singleHelps = 0;

            // Progress is tracked only while playing the quest's hero. Example: if the quest hero
            // is id 3 but character 5 is selected, nothing subscribes and this session adds no
            // progress.
            if(profile.CharacterSelectedId.Value == (int)current.Hero && !CompletedToday) {
                
                player.OnNewDay += Player_OnNewDay;
                player.OnScore += Player_OnScore;
                player.OnHelp += Player_OnHelp;
                player.OnHuggedSomeone += Rules_OnHuggedSomeone;

                profile.CumulativeDays.OnChanged += CumulativeDays_OnChanged_Handler;
                profile.CumulativeHelps.OnChanged += CumulativeHelps_OnChanged_Handler;
                profile.CumulativeScore.OnChanged += CumulativeScore_OnChanged_Handler;
            }
        }
    }

    private void Fsm_OnStateExit(EGameState state) {
        if(current != null && state == EGameState.Gameplay) {
            player.OnNewDay -= Player_OnNewDay;
            player.OnScore -= Player_OnScore;
            player.OnHelp -= Player_OnHelp;
            player.OnHuggedSomeone -= Rules_OnHuggedSomeone;

            // The three cumulative handlers are attached together, so checking one decides whether
            // to remove all three.
            if(profile.CumulativeDays.OnChanged.Contains(CumulativeDays_OnChanged_Handler)) {
                profile.CumulativeDays.OnChanged -= CumulativeDays_OnChanged_Handler;
                profile.CumulativeHelps.OnChanged -= CumulativeHelps_OnChanged_Handler;
                profile.CumulativeScore.OnChanged -= CumulativeScore_OnChanged_Handler;
            }
        }
    }

    #region Progress control
    private EventList<int>.Handler CumulativeDays_OnChanged_Handler;

    private void CumulativeDays_OnChanged(int val) {
        
        if(current == null || CompletedToday)
            return;

        // Example: with Value 3, the change that brings cumulative days to 3 completes the quest.
        if(current.Objective == EQuestType.CumulativeDays && val >= current.Value) {
            QuestCompleted();
        }
    }

    private EventList<int>.Handler CumulativeHelps_OnChanged_Handler;

    private void CumulativeHelps_OnChanged(int val) {

        if(current == null || CompletedToday)
            return;

        if(current.Objective == EQuestType.CumulativeHelps && val >= current.Value) {
            QuestCompleted();
        }
    }

    private EventList<int>.Handler CumulativeScore_OnChanged_Handler;

    private void CumulativeScore_OnChanged(int val) {

        if(current == null || CompletedToday)
            return;

        // The CumulativeHugs objective is stored in the profile's CumulativeScore value.
        if(current.Objective == EQuestType.CumulativeHugs && val >= current.Value) {
            QuestCompleted();
        }
    }

    private void Player_OnNewDay(string name) {
        if(current == null || CompletedToday)
            return;

        // Cumulative objectives only raise the profile value here; the completion check happens in
        // the matching OnChanged handler.
        if(current.Objective == EQuestType.CumulativeDays) {
            profile.CumulativeDays.Value++;
        }

        if(current.Objective == EQuestType.SingleDays) {
            singleDays++;
            if(singleDays >= current.Value) {

                QuestCompleted();
            }
        }
    }

    private void Player_OnHelp() {
        if(current == null || CompletedToday)
            return;

        if(current.Objective == EQuestType.CumulativeHelps) {
            profile.CumulativeHelps.Value++;
        }

        if(current.Objective == EQuestType.SingleHelps) {
            singleHelps++;
            if(singleHelps >= current.Value) {
                QuestCompleted();
            }
        }
    }

    private void Player_OnScore() {
        if(current == null || CompletedToday)
            return;

        if(current.Objective == EQuestType.CumulativeHugs) {
            profile.CumulativeScore.Value++;
        }

        if(current.Objective == EQuestType.SingleHugs) {
            singleScore++;
            if(singleScore >= current.Value) {
                QuestCompleted();
            }
        }
    }

    private void Rules_OnHuggedSomeone(QueueHeroId hero) {
        if(current == null || CompletedToday)
            return;

        // For ParticularHug, Value holds the target hero's id, so it is compared against the
        // hugged hero.
        if(current.Objective == EQuestType.ParticularHug && hero.Hero == (HeroId)current.Value) {
            QuestCompleted();
        }
    }

    /// <summary>
    /// The completing flag merges repeated calls made before the payout into one.
    /// </summary>
    private void QuestCompleted() {
        if(completing)
            return;

        completing = true;
        Timing.RunCoroutine(WaitingForQuestCompleted());
    }

    /// <summary>
    /// Waits 0.1 s first. During Gameplay it then polls every 0.1 s until ModeHack is OneCharacter.
    /// If the game leaves Gameplay meanwhile, it aborts without paying and clears completing so
    /// progress can trigger again. Outside Gameplay it pays right after the first wait.
    /// </summary>
    private IEnumerator<float> WaitingForQuestCompleted() {

        yield return Timing.WaitForSeconds(0.1f);

        if(fsm.CurrentState == EGameState.Gameplay) {
            while(ModeHack != EGameplayModeState.OneCharacter) {
                if(fsm.CurrentState != EGameState.Gameplay) {
                    completing = false;
                    yield break;
                }

                yield return Timing.WaitForSeconds(0.1f);
            }
        }

        completing = false;

        player.AddQuestClovers(current.Prize);

        // The counters are raised before CheckNewQuest runs, because CompletedToday and the
        // factory's hash seed read them when the next quest is built.
        profile.QuestsCompleted.Value++;
        profile.QuestsCompletedPerType.Get(current.Objective).Value++;
        profile.QuestsCompletedToday.Value++;
        profile.HeroQuestRank.Promote(current.Hero);

        // Cumulative progress belongs to the finished quest, so it restarts from zero.
        profile.CumulativeDays.Value = 0;
        profile.CumulativeHelps.Value = 0;
        profile.CumulativeScore.Value = 0;

        CheckNewQuest();
        profile.Save();

        synths.Play(SynthIds.snd_continue);
        OnQuestCompleted.SafeCall();
    }

    /// <summary>
    /// Once the daily limit is reached, the finished quest stays as current and no new-quest event
    /// fires.
    /// </summary>
    private void CheckNewQuest() {
        if(CompletedToday)
            return;

        CreateQuest();
        OnNewQuest.SafeCall();
    }

    /// <summary>
    /// Writes the new quest's hero, objective and value to the profile, which is where RestoreQuest
    /// rebuilds it from.
    /// </summary>
    private void CreateQuest() {
        if(CompletedToday)
            return;

        current = factory.CreateQuest();

        profile.QuestHero.Value = (int)current.Hero;
        profile.QuestObjective.Value = (int)current.Objective;
        profile.QuestValue.Value = current.Value;

        profile.CumulativeDays.Value = 0;
        profile.CumulativeHelps.Value = 0;
        profile.CumulativeScore.Value = 0;

        // The reset timer starts once the first quest is done. Example: the first payout raises
        // QuestsCompleted to 1 before CheckNewQuest, so this branch sets the reset time
        // TimeToReset seconds ahead.
        if(profile.QuestsCompleted.Value == 1) {
            profile.QuestResetTime.Value = Timestamp.InFuture(TimeSpan.FromSeconds(factory.TimeToReset));
        }

        singleScore = 0;
        singleDays = 0;
        singleHelps = 0;
    }

    /// <summary>
    /// The factory returns null for corrupted saved data, and a fresh quest replaces it. If the
    /// daily limit is already reached, CreateQuest returns early and current stays null.
    /// </summary>
    private void RestoreQuest() {

        current = factory.RestoreQuest();

        if(current == null) { // corrupted
            CreateQuest();
            profile.Save();
        }

        // Only a reset timer that is not already running is started here.
        if(profile.QuestsCompleted.Value == 1 && Timestamp.Now() >= profile.QuestResetTime.Value) {
            profile.QuestResetTime.Value = Timestamp.InFuture(TimeSpan.FromSeconds(factory.TimeToReset));
        }

        OnNewQuest.SafeCall();
    }
    #endregion

    #region Start Control
    /// <summary>
    /// When the reset time has passed, a new day begins: saved quest fields and today's count are
    /// cleared, a new quest is created, and today's count is set to that quest's rank. Otherwise
    /// the saved quest is restored only if none is in memory.
    /// </summary>
    public void CheckQuestsReset() {
        if(profile.QuestsCompleted.Value > 0) {   
            if(Timestamp.Now() >= profile.QuestResetTime.Value) {

                // A zero reset time means no timer had been set yet, so that pass is not counted
                // as a reset.
                if(profile.QuestResetTime.Value > 0) {
                    profile.QuestResets.Value++;
                }

                profile.QuestResetTime.Value = Timestamp.InFuture(TimeSpan.FromSeconds(factory.TimeToReset));

                profile.QuestHero.Value = (int)HeroId.Incorrect;
                profile.QuestObjective.Value = -1;
                profile.QuestValue.Value = -1;
                profile.CumulativeDays.Value = 0;
                profile.CumulativeHelps.Value = 0;
                profile.CumulativeScore.Value = 0;

                profile.QuestsCompletedToday.Value = 0;

                // current is the factory's shared Quest instance, and DecorateHero generates a new
                // hero only when Hero is Incorrect; clearing it forces a fresh hero.
                if(current != null) {
                    current.Hero = HeroId.Incorrect;
                }

                CheckNewQuest();

                // Example: if the new quest's hero has rank 2, today already counts 2 completed
                // quests.
                profile.QuestsCompletedToday.Value = current.Rank;

                profile.Save();
                return;
            }
        }

        if(CompletedToday)
            return;

        if(current == null) {
            RestoreQuest();
            profile.Save();
        }
    }

    /// <summary>
    /// Prefers the in-memory quest and falls back to the hero id saved in the profile; both
    /// Incorrect and Empty count as no hero.
    /// </summary>
    public HeroId CurrentQuestHeroId {
        get {
            if(Current != null && Current.Hero != HeroId.Incorrect && Current.Hero != HeroId.Empty) {
                return current.Hero;
            }

            if(profile.QuestHero.Value != (int)HeroId.Incorrect && profile.QuestHero.Value != (int)HeroId.Empty) {
                return (HeroId)profile.QuestHero.Value;
            }

            return HeroId.Incorrect;
        }
    }

    public int TimeToReset {
        get {
            return factory.TimeToReset;
        }
    }

    public bool HasQuest(HeroId hero) {
        // Requires a hero id above zero as well as a match.
        return Current != null && Current.Hero > 0 && Current.Hero == hero;
    }

    /// <summary>
    /// Objectives without a counter, ParticularHug included, reach the default branch, log an error
    /// and report 0.
    /// </summary>
    public int GetProgress() {
        if(current == null)
            return 0;

        switch(current.Objective) {
            case EQuestType.CumulativeDays:
                return profile.CumulativeDays.Value;
            case EQuestType.CumulativeHelps:
                return profile.CumulativeHelps.Value;
            case EQuestType.CumulativeHugs:
                return profile.CumulativeScore.Value;
            case EQuestType.SingleDays:
                return singleDays;
            case EQuestType.SingleHelps:
                return singleHelps;
            case EQuestType.SingleHugs:
                return singleScore;

            default:
                Debug.LogErrorFormat("Not implemented for Objective: {0}", current.Objective);
                return 0;
        }
    }
    #endregion
}
