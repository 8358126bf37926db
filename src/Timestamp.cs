using System;

/// <summary>
/// Unix time in whole seconds.
/// </summary>
public static class Timestamp
{
    public static long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static long InFuture(TimeSpan span)
    {
        return Now() + (long)span.TotalSeconds;
    }
}
