using System;
using UnityEngine;

/// <summary>
/// Serializable copy of a Vector3 with its three components stored as public fields. A struct,
/// like QuaternionS, so a field of this type can be filled without creating it first.
/// </summary>
[Serializable]
public struct Vector3S
{
    public float x;
    public float y;
    public float z;

    public Vector3 V3
    {
        get
        {
            return new Vector3(x, y, z);
        }
    }

    public Vector3S(Vector3 v)
    {
        x = v.x;
        y = v.y;
        z = v.z;
    }

    public Vector3S(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public void Fill(Vector3 v)
    {
        x = v.x;
        y = v.y;
        z = v.z;
    }
}
