/*
 * Holds a Quaternion's four components in plain public float fields so it can be serialized; Q
 * rebuilds the Quaternion, and the constructor or Fill copy one in.
 */
using System;
using UnityEngine;

[Serializable]
public struct QuaternionS
{
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion Q
    {
        get
        {
            return new Quaternion(x, y, z, w);
        }
    }

    public QuaternionS(Quaternion q)
    {
        x = q.x;
        y = q.y;
        z = q.z;
        w = q.w;
    }

    public void Fill(Quaternion q)
    {
        x = q.x;
        y = q.y;
        z = q.z;
        w = q.w;
    }
}
