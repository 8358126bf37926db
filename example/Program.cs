using System;
using System.Collections.Generic;
using System.IO;
using RewiredConsts;
using UnityEngine;

/// <summary>
/// Plays one whole game in the stand-in host: the menu's Play button, the main mode played right
/// until every minigame has been played (or day 6), then one wrong choice. An optional argument
/// seeds the randomness: `dotnet run --project example -- 7`.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int seed = args.Length > 0 ? int.Parse(args[0]) : 1;
        UnityEngine.Random.InitState(seed);
        string data = Path.Combine(Path.GetTempPath(), "game-example-" + Environment.ProcessId);
        GameHost host = new GameHost(data);

        GameFsm fsm = host.Get<GameFsm>();
        GameplayModeFsm mode = host.Get<GameplayModeFsm>();
        GameplayModeController controller = host.Get<GameplayModeController>();
        QuestCtrl quest = host.Get<QuestCtrl>();
        Player player = host.Get<Player>();
        CharacterQueue queue = host.Get<CharacterQueue>();

        Console.WriteLine("quest: " + quest.Current);
        quest.OnNewQuest += () => Console.WriteLine("next quest: " + quest.Current);
        quest.OnQuestCompleted += () => Console.WriteLine("quest completed, prize paid: clovers " + player.CloversPicked.Value);
        fsm.OnStateEnter += s => Console.WriteLine("game state: " + s);
        controller.OnHugged += () => Console.WriteLine("  hugged, score " + player.Score.Value + ", quest progress " + quest.GetProgress());
        controller.OnWalkedAway += () => Console.WriteLine("  walked away");
        player.OnNewDay += world => Console.WriteLine("day " + player.Day.Value + " in " + world);
        player.CloversPicked.OnChanged += n => Console.WriteLine("clovers banked: " + n);

        Console.WriteLine("menu: Play");
        fsm.ChangeState(EGameState.Gameplay);

        HashSet<EGameplayModeState> played = new HashSet<EGameplayModeState>();
        EGameplayModeState last = mode.CurrentState;
        int allowed = 0;
        bool helped = false;
        float clock = 0f;
        while (fsm.CurrentState == EGameState.Gameplay && clock < 600f)
        {
            EGameplayModeState state = mode.CurrentState;
            if (state != last)
            {
                Console.WriteLine(mode.IsMinigame(state)
                    ? "day " + player.Day.Value + " time up, minigame: " + state
                    : "mode: " + state);
                if (mode.IsMinigame(state))
                    played.Add(state);
                last = state;
            }

            if (state == EGameplayModeState.OneCharacter)
            {
                // The strategy takes the input flag on its next LateTick, so the host waits a frame.
                if (!controller.CalcIsInputAllowed)
                {
                    allowed = 0;
                }
                else if (++allowed == 2)
                {
                    bool wrong = played.Count == 3 || player.Day.Value > 5;
                    bool right = controller.IsRightCorrect != wrong;
                    Console.WriteLine("  " + queue.GetLast() + (controller.IsRightCorrect ? " is new" : " was seen") + ": " + (right ? "Right" : "Left") + (wrong ? " (wrong on purpose)" : ""));
                    host.Press(right ? RewiredConsts.Action.Right : RewiredConsts.Action.Left);
                    if (!helped && quest.Current.Objective == EQuestType.SingleHelps)
                    {
                        helped = true;
                        Console.WriteLine("  help used");
                        host.Press(RewiredConsts.Action.Spell);
                    }
                }
            }
            else if (state == EGameplayModeState.BossFight || state == EGameplayModeState.Run)
            {
                // Taps push the boss, or jump in the run.
                if (Mathf.Repeat(clock, state == EGameplayModeState.Run ? 0.9f : 0.1f) < GameHost.Dt)
                    host.Press(RewiredConsts.Action.Tap);
            }
            else if (state == EGameplayModeState.Rain)
            {
                // The held side sweeps the player under the falling clovers.
                host.Device.SetAxis(RewiredConsts.Action.Horizontal, Mathf.Repeat(clock, 3f) < 1.5f ? 1f : -1f);
            }
            else
            {
                host.Device.SetAxis(RewiredConsts.Action.Horizontal, 0f);
            }

            host.Frame();
            clock += GameHost.Dt;
        }

        Console.WriteLine("final: day " + player.Day.Value + ", score " + player.Score.Value + ", clovers " + player.CloversPicked.Value + ", minigames played " + string.Join(", ", played));
        host.Dispose();
        Directory.Delete(data, true);
        return fsm.CurrentState == EGameState.GameOver ? 0 : 1;
    }
}
