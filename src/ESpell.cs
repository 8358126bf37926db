/// <summary>
/// Spell kinds; COUNT, at 2, counts the members before it, None included.
/// </summary>
public enum ESpell {
	None,
	Help,
	COUNT
}
