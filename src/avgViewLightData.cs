using UnityEngine;

/// <summary>
/// The four stage lights of a cut. Every light is created off, so a cut that sets none leaves
/// them all dark.
/// </summary>
[System.Serializable]
public class avgViewLightData
{
    /// <summary>
    /// One light: on/off, local position, world rotation (spot lights), intensity, range, spot
    /// angle and colour.
    /// </summary>
    [System.Serializable]
    public class ValueData
    {
        public bool enable;
        public Vector3Serializer position;
        public Vector3Serializer rotation;
        public float intensity;
        public float range;
        public float angle;
        public ColorSerializer color;

        public ValueData()
        {
            enable = false;
            position = new Vector3Serializer();
            rotation = new Vector3Serializer();
            intensity = 1.0f;
            range = 10.0f;
            angle = 30.0f;
            color = new ColorSerializer();
        }
    }

    public ValueData point;
    public ValueData spotL;
    public ValueData spotR;
    public ValueData direct;

    public avgViewLightData()
    {
        point = new ValueData();
        spotL = new ValueData();
        spotR = new ValueData();
        direct = new ValueData();
    }
}
