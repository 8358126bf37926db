/*
 * A serialized float array read by index; indexes out of range throw.
 */
using System;

[Serializable]
public class TableFloats
{
    public float[] values;

    public float Get(int i)
    {
        return values[i];
    }
}
