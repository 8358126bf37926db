/*
 * Exercises single game parts inside the host: a character frame assembled from head and body
 * parts and reused through pooling, per-type meta pools, a timed pool spawner, parallax layers,
 * the reference camera, sky scaling and the world loader. A final class checks quality selection
 * without a host. Each test gets the fresh host and temporary profile folder that HostTest builds.
 * LoadWorld is the shared helper that gets a background onto the board before parallax or sky
 * checks. Tests that change the static Screen.width or SystemInfo.systemMemorySize put the value
 * back in a finally block, so later tests see the defaults.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : HostTest
{
    /// <summary>
    /// Passing true includes inactive objects in the search, and First returns the first match by
    /// name or throws if nothing has that name.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>(true).First(c => c.name == name);
    }

    /// <summary>
    /// Shuffles the world order, loads world id and waits until the board publishes a background.
    /// It then runs one more frame before returning that background.
    /// </summary>
    Background LoadWorld(int id)
    {
        Board board = Host.Get<Board>();
        WorldLoader loader = Host.Get<WorldLoader>();
        loader.ShuffleWorlds();
        loader.Load(id);
        Assert.True(Host.RunUntil(() => board.Background.Value != null, 1f));
        Host.Frame();
        return board.Background.Value;
    }

    [Fact]
    public void CharacterFrameIsBuiltFromItsPartsAndPoolsThem()
    {
        // The pool hands back the frame type, so the cast gives access to its width, pivot and
        // part slots.
        CharacterCtrlFrame c = (CharacterCtrlFrame)Host.Get<CharacterMetaPool>().Spawn(new QueueHeroId(HeroId.Pippa), Host.Get<Board>().SlotsLeft);
        Transform headSlot = c.transform.GetChild(0);
        CharacterPartCtrl head = headSlot.GetComponentInChildren<CharacterPartCtrl>();
        CharacterPartCtrl body = c.transform.GetChild(1).GetComponentInChildren<CharacterPartCtrl>();
        // Child 0 is the head slot and child 1 the body slot, and each holds one spawned part.
        Assert.Equal(("PippaHead", "PippaBody"), (head.name, body.name));
        Assert.Equal(75f, c.Width);
        Assert.Equal(30f, c.PivotInSize.x);
        Assert.Equal(90f, c.Height);

        // Facing right mirrors the head slot's x offset (0.1 becomes -0.1) and flips each part's x
        // scale to -1.
        Assert.Equal(0.1f, headSlot.localPosition.x, 4);
        c.FacingRight = true;
        Assert.Equal(-0.1f, headSlot.localPosition.x, 4);
        Assert.True(head.FacingRight && body.FacingRight);
        Assert.Equal(-1f, head.transform.localScale.x);

        // Shade, sorting order and layer set on the frame are pushed down to every part.
        c.Shade = Color.green;
        c.OrderHero = 3;
        c.Layer = 4;
        foreach (CharacterPartCtrl p in new[] { head, body })
        {
            Assert.True(p.Shade == Color.green);
            Assert.Equal(3, p.OrderHero);
            Assert.Equal(4, p.gameObject.layer);
        }
        Assert.Equal(4, c.Layer);

        c.ActWalkIn();
        Assert.True(c.IsWalking && head.IsWalking);
        // With animation off, a hug in place leaves the parts as they are.
        c.Animate = false;
        c.ActHugThenIdle();
        Assert.True(c.IsWalking && head.IsWalking);
        // The hug leaves the walk running, and the walk stops only once the character reports
        // ready.
        Assert.True(Host.RunUntil(() => c.IsReady, 3f));
        Assert.False(c.IsWalking || head.IsWalking);

        // Pooling returns the frame and both parts, resets the head's facing and takes it out of
        // the head slot.
        c.PoolMe();
        Assert.False(c.IsSpawned || head.IsSpawned || body.IsSpawned);
        Assert.False(head.FacingRight);
        Assert.NotEqual(headSlot, head.transform.parent);
        CharacterCtrl next = Host.Get<CharacterMetaPool>().Spawn(new QueueHeroId((HeroId)2), Host.Get<Board>().SlotsLeft);
        // The frame instance is reused for the next hero, and a head part is rebuilt as BrunoHead
        // in the same slot.
        Assert.Same(c, next);
        Assert.Equal("BrunoHead", head.name);
        Assert.Same(head, headSlot.GetComponentInChildren<CharacterPartCtrl>());

        // A head reaching 15 px further left than the body (-45 against -30) widens the character
        // and moves its pivot right by as much; the new parts take on the character's state.
        next.FacingRight = true;
        next.Shade = Color.green;
        next.IsPlayer = true;
        next.Settings = new CharacterSettingsFrame
        {
            GlobalID = (HeroId)9,
            Name = "Leaning",
            Body = new CharacterPartSettingsBodyFrame { Name = "LeaningBody", Width = 60, Height = 40, PivotInSize = new Vector2(30, 0), HeadSlot = new Vector2(-10, 40) },
            Head = new CharacterPartSettingsHeadFrame { Name = "LeaningHead", Width = 70, Height = 50, PivotInSize = new Vector2(35, 0) },
        };
        // Worked numbers: the head's left edge is -10 - 35 = -45 against the body's -30. The width
        // grows from 60 to 75 and the pivot from 30 to 45, while the head's right edge at 25 stays
        // inside the body's 30.
        Assert.Equal(75f, next.Width);
        Assert.Equal(45f, next.PivotInSize.x);
        foreach (CharacterPartCtrl p in next.GetComponentsInChildren<CharacterPartCtrl>())
            Assert.True(p.FacingRight && p.IsPlayer && p.Shade == Color.green, p.name);
    }

    [Fact]
    public void MetaPoolPerTypeBuildsOnePoolPerType()
    {
        CharacterPartMetaPool meta = Host.Get<CharacterPartMetaPool>();
        Assert.True(meta.PoolExists<CharacterPartCtrl>());
        // The pool already exists, so this returns it rather than building another; it is named
        // after the type and parented under the meta pool.
        CharacterPartPool pool = meta.GetAndAddPool<CharacterPartCtrl>();
        Assert.Equal("PoolCharacterPartCtrl", pool.name);
        Assert.Same(meta.transform, pool.transform.parent);
        Assert.Equal("Part", pool.Prefab.name);
        Assert.Equal(1, pool.transform.childCount);

        // A second pool for a key already present only logs an error. The first pool, its prefab
        // and the meta pool's child count stay as they were.
        int pools = meta.transform.childCount;
        CharacterPartCtrl other = new GameObject("Other").AddComponent<CharacterPartCtrl>();
        string log = Log(() => meta.AddPool(typeof(CharacterPartCtrl), other, 3, 3));
        Assert.Contains("Error: MetaPool<CharacterPartPool, CharacterPartCtrl> already contains key CharacterPartCtrl", log);
        Assert.Same(pool, meta.GetPool(typeof(CharacterPartCtrl)));
        Assert.Equal("Part", pool.Prefab.name);
        Assert.Equal(pools, meta.transform.childCount);
    }

    [Fact]
    public void MetaPoolTestSpawnsEveryHalfSecond()
    {
        // The root stays inactive until the prefabs field is set, so the spawner's start-up code
        // does not run before its prefabs are in place.
        GameObject root = new GameObject("PoolTest");
        root.SetActive(false);
        PoolTestObj a = new GameObject("A").AddComponent<PoolTestObj>();
        PoolTestObj b = new GameObject("B").AddComponent<PoolTestObj>();
        a.gameObject.SetActive(false);
        b.gameObject.SetActive(false);
        GameHost.Set(root.AddComponent<MetaPoolTest>(), "prefabs", new[] { a, b });
        root.SetActive(true);
        Func<int, int> after = frames =>
        {
            for (int f = 0; f < frames; f++) Host.Frame();
            return UnityEngine.Object.FindObjectsOfType<PoolTestObj>(true).Count(o => o.IsSpawned);
        };
        // Array initializers evaluate left to right, so the frame counts add up to 0, 10, 20 and
        // 40 frames in total.
        Assert.Equal(new[] { 1, 1, 2, 3 }, new[] { after(0), after(10), after(10), after(20) });
    }

    [Fact]
    public void ParallaxMovesLayersAndSprites()
    {
        ParallaxController px = LoadWorld(0).Parallax;
        ParallaxLayer hills = Find<ParallaxLayer>("Hills"), clouds = Find<ParallaxLayer>("Clouds");
        Transform tree = Find<ParallaxSprite>("Tree").transform;
        float started = 0f;
        int ended = 0;
        px.OnMoveStarted += a => started = a;
        px.OnMoveEnded += () => ended++;

        // The start event receives the requested amount unrounded, and a second Move during a move
        // only logs an error.
        px.Move(1.2345f, 0.5f);
        Assert.True(px.IsMoving);
        Assert.Equal(1.2345f, started);
        Assert.Contains("Error: Already moving", Log(() => px.Move(5f, 0.5f)));
        Assert.True(Host.RunUntil(() => !px.IsMoving, 1f));
        // The finished move leaves 1.2345 stored as 1.23, and the end event fires once.
        Assert.Equal((1.23f, 1), (px.Moved, ended));
        // Hills sit at distance 4, so their x is -Moved / 4, and the tree sprite follows its
        // layer.
        Assert.Equal(-1.23f / 4f, hills.transform.localPosition.x, 4);
        Assert.Equal(hills.transform.localPosition.x, tree.position.x, 4);

        // An immediate move adds 0.5 to give 1.73 and does not raise the end event.
        px.MoveImmediate(0.5f);
        Assert.Equal(1.73f, px.Moved, 4);
        Assert.Equal(1, ended);
        Assert.Equal(-1.73f / 4f, tree.position.x, 4);
        Assert.True(clouds.MovedSelf > 0f);
        // Clouds at distance 8 add their own drift to the shared offset before dividing.
        Assert.Equal((-px.Moved - clouds.MovedSelf) / 8f, clouds.transform.localPosition.x, 4);

        // A layer created at run time needs its tr field set and injection before it can be added.
        ParallaxLayer added = GameHost.Add<ParallaxLayer>("Added", hills.transform.parent);
        GameHost.Set(added, "tr", added.transform);
        Host.Container.Inject(added);
        added.Distance = 2f;
        px.AddLayer(added);
        // Adding the layer catches it up to the current offset, so at distance 2 it sits at -1.73
        // / 2.
        Assert.Equal(-px.Moved, added.Moved);
        Assert.Equal(-1.73f / 2f, added.transform.localPosition.x, 4);

        px.TweenIn();
        Assert.True(px.IsTweening);
        Assert.True(Host.RunUntil(() => !px.IsTweening, 3f));
        Assert.True(px.AllTweenedIn && !px.AllTweenedOut);
        // Tweening in leaves the tree upright, and tweening out tips it -90 degrees about the x
        // axis.
        Assert.True(tree.rotation == Quaternion.identity);
        px.TweenOut();
        Assert.True(Host.RunUntil(() => !px.IsTweening, 3f));
        Assert.True(px.AllTweenedOut);
        Assert.True(tree.rotation == Quaternion.AngleAxis(-90f, Vector3.right));

        int resets = 0;
        px.OnReset += () => resets++;
        Host.Get<BackgroundEvents>().Reset();
        // The background reset clears the clouds' own drift.
        Assert.Equal(0f, clouds.MovedSelf);
        // A reset stops a running move.
        px.Move(1f, 0.5f);
        px.ResetState();
        Host.RunUntil(() => false, 1f);
        // ResetState zeroes Moved, raises OnReset once and stops the move without a second end
        // event.
        Assert.Equal((0f, 1, false, 1), (px.Moved, resets, px.IsMoving, ended));
    }

    [Fact]
    public void ReferenceCameraHandsItsCameraToTheScreen()
    {
        ScreenHelper screen = Host.Get<ScreenHelper>();
        // As with the pool test, the camera object stays inactive until its cam field is set and
        // it is injected.
        GameObject gob = new GameObject("Cam2");
        gob.SetActive(false);
        Camera cam = gob.AddComponent<Camera>();
        GameHost.Set(gob.AddComponent<ReferenceCamera>(), "cam", cam);
        Host.Container.InjectGameObject(gob);
        gob.SetActive(true);
        int raised = 0;
        screen.OnResolutionChanged += () => raised++;
        Host.Frame();
        Assert.Same(cam, screen.Camera);
        // After one frame the screen helper holds this camera and has raised one resolution
        // change.
        Assert.Equal(1, raised);
    }

    [Fact]
    public void SunMoonCycleScalesWithTheScreenRatio()
    {
        LoadWorld(0);
        Transform sky = Find<SunMoonCycle>("Sky").transform;
        try
        {
            // With width 1440 against the default 1920, the ratio is 0.75. The sky takes 0.75 on
            // x, and its two children take 1 / 0.75 to cancel it, leaving y untouched.
            Screen.width = 1440;
            Host.Frame();
            Assert.Equal(0.75f, sky.localScale.x, 4);
            Assert.Equal(1f / 0.75f, sky.GetChild(0).localScale.x, 4);
            Assert.Equal(1f / 0.75f, sky.GetChild(1).localScale.x, 4);
            Assert.Equal(1f, sky.GetChild(1).localScale.y);
        }
        finally
        {
            Screen.width = 1920;
        }
    }

    [Fact]
    public void WorldLoaderShufflesLoadsAndUnloads()
    {
        WorldLoader loader = Host.Get<WorldLoader>();
        Board board = Host.Get<Board>();
        RepoWorlds repo = Host.Get<RepoWorlds>();
        // The sorted scene ids are the reference, so each shuffle must be a permutation of them.
        string[] all = Enumerable.Range(0, repo.Count).Select(i => repo.Get(i).SceneId).OrderBy(s => s).ToArray();
        string[] orders = new string[5];
        for (int n = 0; n < 5; n++)
        {
            loader.ShuffleWorlds();
            string[] ids = Enumerable.Range(0, repo.Count).Select(i => loader.GetWorldSettings(i).SceneId).ToArray();
            Assert.Equal(all, ids.OrderBy(s => s));
            orders[n] = string.Join(",", ids);
        }
        // Five shuffles must yield at least two different orders.
        Assert.True(orders.Distinct().Count() > 1);
        // Index Count wraps to index 0 without a warning, while Count + 1 warns and returns index
        // 1's world.
        Assert.Same(loader.GetWorldSettings(0), loader.GetWorldSettings(repo.Count));

        WorldSettings w1 = null;
        Assert.Contains("Warning: World repeated", Log(() => w1 = loader.GetWorldSettings(repo.Count + 1)));
        Assert.Same(loader.GetWorldSettings(1), w1);
        loader.Load(repo.Count + 1);
        Assert.True(Host.RunUntil(() => board.Background.Value != null, 1f));
        Background bg = board.Background.Value;
        // The loaded background is parented under an object named after the world's scene id.
        Assert.Equal(w1.SceneId, bg.transform.parent.name);

        int changed = 0;
        board.Background.OnChanged += b => { if (b == bg) changed++; };
        // Index 1 names the same world as Count + 1. The background object is kept, and OnChanged
        // fires once with it.
        loader.Load(1);
        Host.Frame();
        Assert.Equal(1, changed);
        Assert.Same(bg, board.Background.Value);

        // A negative id clears the board at once, and the old background is destroyed by the next
        // frame, which Unity's null comparison shows.
        loader.Load(-1);
        Assert.Null(board.Background.Value);
        Host.Frame();
        Assert.True(bg == null);
    }
}

public class PartsQualityTests
{
    [Fact]
    public void QualityFollowsSystemMemory()
    {
        QualitySetter setter = new QualitySetter();
        try
        {
            // The cases set the boundary: 1024 MB still gives Low, and 1025 gives Med.
            foreach ((int mb, QualitySetter.EQuality q) in new[] { (800, QualitySetter.EQuality.Potato), (1024, QualitySetter.EQuality.Low), (1025, QualitySetter.EQuality.Med) })
            {
                SystemInfo.systemMemorySize = mb;
                setter.Initialize();
                Assert.Equal(q, QualitySetter.Quality);
            }
        }
        finally
        {
            SystemInfo.systemMemorySize = 4096;
        }
    }
}
