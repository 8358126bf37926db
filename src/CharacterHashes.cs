/// <summary>
/// Shared per-character lookup data, created once by the first character; the parts keep their
/// animation state themselves, so it holds nothing yet.
/// </summary>
public sealed class CharacterHashes
{
}
