/*
 * Serializable holder for the four float channels of a Color, built from plain values, another
 * holder or a Color, and turned back into a Color by toColor.
 */
using UnityEngine;

[System.Serializable]
public class ColorSerializer
{
    public float r;
    public float g;
    public float b;
    public float a;

    public ColorSerializer()
    {
        // The parameterless default is opaque white, with every channel 1.
        r = 1.0f;
        g = 1.0f;
        b = 1.0f;
        a = 1.0f;
    }

    public ColorSerializer(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public ColorSerializer(ColorSerializer d)
    {
        r = d.r;
        g = d.g;
        b = d.b;
        a = d.a;
    }

    public ColorSerializer(Color d)
    {
        r = d.r;
        g = d.g;
        b = d.b;
        a = d.a;
    }

    public Color toColor()
    {
        // Channels are passed straight through, so values outside 0 to 1 come back unchanged.
        Color d = new Color(r, g, b, a);
        return d;
    }
}
