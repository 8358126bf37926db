using System;
using Xunit;
using S = EGameplayModeState;
using A = RewiredConsts.Action;

public abstract class MinigameTest : HostTest
{
    protected GameplayModeFsm Mode;
    protected GameplayModeController Ctrl;
    protected Player P;
    protected int Shown, Picked;

    protected MinigameTest()
    {
        Mode = Host.Get<GameplayModeFsm>();
        Ctrl = Host.Get<GameplayModeController>();
        P = Host.Get<Player>();
        P.CloversInMinigame.OnChanged += n => { if (n > 0) Shown = n; };
        Host.Get<GameFsm>().ChangeState(EGameState.Gameplay);
    }

    protected float X { get { return P.Character.Tr.position.x; } }

    // Ends a settled day into minigame s as GameplayModeFsm does at time up (same seed each time).
    protected void Enter(S s)
    {
        Assert.True(Host.RunUntil(() => Mode.CurrentState == S.OneCharacter && Ctrl.CalcIsInputAllowed && !P.Character.IsMoving, 10));
        Shown = 0;
        Picked = P.CloversPicked.Value;
        Ctrl.Cleanup();
        UnityEngine.Random.InitState(7);
        Mode.ChangeState(s);
        Ctrl.NextRound();
        Ctrl.SpawnCharacters(Host.Get<CharacterQueue>());
        Ctrl.SetupTimer(Host.Get<TimerController>());
    }

    // Frames run until done (at most max); the minigame time is 12 s = 360 frames.
    protected int Frames(Func<bool> done, int max = 400)
    {
        int n = 0;
        for (; !done() && n < max; n++)
            Host.Frame();
        return n;
    }

    protected int Play(S s)
    {
        return Frames(() => Mode.CurrentState != s);
    }

    // The minigame ended as complete (not game over) and banked what it showed.
    protected void Banked(int shown)
    {
        Assert.Equal(S.Continue, Mode.CurrentState);
        Assert.Equal(EGameState.Gameplay, Host.Get<GameFsm>().CurrentState);
        Assert.Equal(shown, Shown);
        Assert.Equal(Picked + shown, P.CloversPicked.Value);
    }
}

public class MinigameBossTests : MinigameTest
{
    [Fact]
    public void TapsPushToTheRightEdgeNoTapsFallToTheLeft()
    {
        Enter(S.BossFight);
        Assert.True(Host.RunUntil(() => Mode.CurrentState != S.BossFight || Tap(), 3));
        Assert.True(X > 4f);
        Banked(4);

        Enter(S.BossFight);
        Assert.InRange(Play(S.BossFight), 100, 130);
        Assert.True(X < -4f);
        Assert.Equal(2, P.Day.Value);
        Banked(4);
    }

    bool Tap()
    {
        Host.Press(A.Tap);
        return false;
    }
}

public class MinigameRainTests : MinigameTest
{
    [Fact]
    public void HeldSideMovesToTheEdgesAndCaughtCloversCount()
    {
        Enter(S.Rain);
        Host.Device.SetAxis(A.Horizontal, 1f);
        Frames(() => false, 120);
        Assert.Equal(4.6f, X, 4);
        Host.Device.SetAxis(A.Horizontal, -1f);
        Frames(() => false, 10);
        Assert.Equal(4.1f, X, 1);
        Frames(() => false, 180);
        Assert.Equal(-4.6f, X, 4);
        Host.Device.SetAxis(A.Horizontal, 0f);
        Play(S.Rain);

        // Day 2: every clover falls where the player stands.
        Host.Get<CloverRainGenerator>().Particles.width = 0f;
        Enter(S.Rain);
        Assert.InRange(Play(S.Rain), 355, 365);
        Banked(5);
    }
}

public class MinigameRunTests : MinigameTest
{
    [Fact]
    public void ScrollsCountsCloversObstacleEndsJumpPasses()
    {
        Enter(S.Run);
        ParallaxController parallax = Host.Get<Board>().Background.Value.Parallax;
        float moved = parallax.Moved;
        Host.Frame();
        Assert.Equal(4f * GameHost.Dt, parallax.Moved - moved, 4);
        // On the ground: three clovers count, then the fourth pickup (the obstacle) ends it early.
        int hit = Play(S.Run) + 1;
        Assert.Equal(204, hit);
        Banked(3);

        // Same seed: jump just before the obstacle; it passes and all five clovers count.
        Enter(S.Run);
        Frames(() => false, hit - 10);
        Host.Press(A.Tap);
        Assert.Equal(40, Frames(() => Mode.CurrentState != S.Run, 40));
        Assert.Equal(3, P.CloversInMinigame.Value);
        Assert.Equal(360, hit - 10 + 2 + 40 + Play(S.Run));
        Banked(5);
    }
}
