/*
 * A serialized array of world settings, read by index in 0..Count-1.
 */
using UnityEngine;

public class RepoWorlds : ScriptableObject
{
    [SerializeField] private WorldSettings[] worlds;

    public int Count { get { return worlds.Length; } }

    public WorldSettings Get(int i)
    {
        return worlds[i];
    }
}
