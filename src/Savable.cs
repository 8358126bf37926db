using System;

/// <summary>
/// Data kept between sessions by an ISaveProvider under FileName.
/// </summary>
[Serializable]
public abstract class Savable
{
    public abstract string FileName { get; }
}
