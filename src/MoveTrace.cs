/*
 * Records one trace step as a grid position and a direction. The position is built as a new
 * NTPosition from the one passed in, and Clear resets both.
 */
using System;

[Serializable]
public class MoveTrace
{
    public NTPosition tracePosition;

    public int dir;

    public MoveTrace()
    {
        tracePosition = new NTPosition(0, 0);
        dir = 0;
    }

    public MoveTrace(NTPosition pos, int dr)
    {
        tracePosition = new NTPosition(pos);
        dir = dr;
    }

    public void Set(NTPosition pos)
    {
        tracePosition.NTPSet(pos);
    }

    public void Set(int dr)
    {
        dir = dr;
    }

    public void Clear()
    {
        tracePosition.Clear();
        dir = 0;
    }
}
