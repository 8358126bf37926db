using UnityEngine;

/// <summary>
/// Define an API to manipulate the position of an entity inside the board, or on world space.
/// </summary>
public interface ITransformable
{
    #region Public Properties
    bool Visible { get; set; }
    /// <summary>
    /// Layer has a setter, so an entity can be moved to another ParallaxLayer.
    /// </summary>
    ParallaxLayer Layer { get; set; }
    Vector3 Position { get; set; }
    Quaternion Rotation { get; set; }
    #endregion
}
