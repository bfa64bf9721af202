using UnityEngine;

/// <summary>
/// Holds a Vector3 as three plain floats so it can go through the serializers used here
/// (BinaryFormatter for scenario files, MessagePack for saves). A new instance is the zero vector.
/// </summary>
[System.Serializable]
public class Vector3Serializer
{
    public float x;
    public float y;
    public float z;

    public Vector3Serializer()
    {
        x = 0.0f;
        y = 0.0f;
        z = 0.0f;
    }

    public Vector3Serializer(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Vector3Serializer(Vector3Serializer d)
    {
        x = d.x;
        y = d.y;
        z = d.z;
    }

    public Vector3Serializer(Vector3 d)
    {
        x = d.x;
        y = d.y;
        z = d.z;
    }

    public Vector3 toVector3()
    {
        return new Vector3(x, y, z);
    }
}
