/// <summary>
/// Pickup kinds, with None as the zero default, followed by Clover and Obstacle.
/// </summary>
public enum EPickupType
{
    None,
    Clover,
    Obstacle
}
