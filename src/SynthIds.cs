/// <summary>
/// The values index SynthPlayer's clips.
/// </summary>
public enum SynthIds
{
    punchhug,
    hug,
    gameovermini,
    ignore,
    jump,
    snd_continue
}
