using UnityEngine;

/// <summary>
/// The main scene's stage: the walking slots of each mode and the background of the loaded world.
/// </summary>
public class Board : MonoBehaviour
{
    [SerializeField] CharacterPositions slotsLeft;
    [SerializeField] CharacterPositions slotsRight;
    [SerializeField] CharacterPositions slotsCenter;
    [SerializeField] CharacterPositions slotsFightLeft;
    [SerializeField] CharacterPositions slotsFightRight;

    Observable<Background> background = new Observable<Background>(null);

    public CharacterPositions SlotsLeft { get { return slotsLeft; } }
    public CharacterPositions SlotsRight { get { return slotsRight; } }
    public CharacterPositions SlotsCenter { get { return slotsCenter; } }
    public CharacterPositions SlotsFightLeft { get { return slotsFightLeft; } }
    public CharacterPositions SlotsFightRight { get { return slotsFightRight; } }

    /// <summary>
    /// Null while no world is loaded.
    /// </summary>
    public Observable<Background> Background { get { return background; } }
}
