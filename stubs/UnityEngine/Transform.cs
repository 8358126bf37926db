// Stand-in for UnityEngine.Transform (the engine cannot be had here): local/world position, rotation and scale, parenting, children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    public Vector3 lossyScale
    {
        get { return parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
    }

    public Vector3 position
    {
        get { return parentT is null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
        set
        {
            localPosition = parentT is null ? value
                : Vector3.Scale(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), Inverse(parentT.lossyScale));
        }
    }

    public Quaternion rotation
    {
        get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
        set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
    }

    /// <summary>
    /// Read-only in this stub, unlike Unity, whose parent setter reparents the transform while
    /// keeping its world position; here only SetParent changes the parent.
    /// </summary>
    public Transform parent
    {
        get { return parentT; }
    }

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    /// <summary>worldPositionStays keeps the world position, rotation and scale; otherwise the local values are kept.</summary>
    public void SetParent(Transform p, bool worldPositionStays)
    {
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        if (parentT is not null) { parentT.children.Remove(this); }
        parentT = p;
        if (p is not null) { p.children.Add(this); }
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            localScale = p is null ? scale : Vector3.Scale(scale, Inverse(p.lossyScale));
        }
        go.Wake();
    }

    /// <summary>Enumerates a snapshot of the children.</summary>
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

    static Vector3 Inverse(Vector3 s)
    {
        return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
    }
}
