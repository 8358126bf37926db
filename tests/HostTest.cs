using System;
using System.IO;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game in the host, as the example does, in its own profile folder.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected GameHost Host;

    protected HostTest()
    {
        UnityEngine.Random.InitState(1);
        Host = new GameHost(Data);
    }

    // What the game logs while act runs.
    protected static string Log(Action act)
    {
        TextWriter old = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try { act(); } finally { Console.SetOut(old); }
        return w.ToString();
    }

    public void Dispose()
    {
        Host.Dispose();
        if (Directory.Exists(Data))
            Directory.Delete(Data, true);
    }
}
