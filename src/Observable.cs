using System;
using UnityEngine;

/// <summary>
/// A value that raises OnChanged on every assignment, even when the value is the same.
/// </summary>
[Serializable]
public class Observable<T>
{
    [SerializeField] T value;

    [NonSerialized] public EventList<T> OnChanged = new EventList<T>();

    public Observable(T value)
    {
        this.value = value;
    }

    public T Value
    {
        get
        {
            return value;
        }
        set
        {
            this.value = value;
            OnChanged.Invoke(value);
        }
    }
}
