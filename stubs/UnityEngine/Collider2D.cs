// Stand-in for UnityEngine.Collider2D (the engine cannot be had here, nor its physics): a box (offset, size) whose bounds follow the transform.
namespace UnityEngine;

public class Collider2D : Behaviour
{
    public Vector2 offset;
    public Vector2 size = Vector2.one;

    public Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
}
