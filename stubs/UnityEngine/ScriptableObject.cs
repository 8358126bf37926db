// Stand-in for UnityEngine.ScriptableObject (the engine cannot be had here): a data asset object.
namespace UnityEngine;

public class ScriptableObject : Object
{
}
