using System;

[Serializable]
public class WorldSettings
{
    /// <summary>
    /// The name of the world's scene.
    /// </summary>
    public string SceneId;
    public string Name;
}
