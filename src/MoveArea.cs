/*
 * Describes an inclusive rectangle of grid cells on x and z by its start and end corners, plus a
 * cached size. The copy constructor and both Set overloads copy the corners, pass them through
 * CheckStartEnd and then recompute size. Size is only updated on those paths or through an
 * explicit SetSize call. The containment checks compare against start and end directly, so they
 * expect start to be at or below end on each axis.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveArea
{
    public NTPosition start;

    public NTPosition end;

    public NTPosition size;

    public MoveArea()
    {
        this.start = new NTPosition(0, 0);
        this.end = new NTPosition(0, 0);
        this.size = new NTPosition(0, 0);
    }

    public MoveArea(MoveArea dat)
    {
        this.start = new NTPosition(dat.start);
        this.end = new NTPosition(dat.end);
        this.size = new NTPosition(0, 0);
        this.CheckStartEnd();
        // Size counts cells inclusively. For example, start (2,3) and end (4,3) give a size of
        // (3,1).
        this.size.XZSet2((this.end.xz.x - this.start.xz.x) + 1, (this.end.xz.z - this.start.xz.z) + 1);
    }

    public void Set(MoveArea dat)
    {
        this.start.NTPSet(dat.start);
        this.end.NTPSet(dat.end);
        this.CheckStartEnd();
        this.size.XZSet2((this.end.xz.x - this.start.xz.x) + 1, (this.end.xz.z - this.start.xz.z) + 1);
    }

    public void Set(NTPosition sdat, NTPosition edat)
    {
        this.start.NTPSet(sdat);
        this.end.NTPSet(edat);
        this.CheckStartEnd();
        this.size.XZSet2((this.end.xz.x - this.start.xz.x) + 1, (this.end.xz.z - this.start.xz.z) + 1);
    }

    public bool CheckNTPosition(NTPosition pt)
    {
        // Both bounds are inclusive, so a point lying on an edge or a corner counts as inside.
        if (this.start.xz.x <= pt.xz.x && pt.xz.x <= this.end.xz.x && this.start.xz.z <= pt.xz.z && pt.xz.z <= this.end.xz.z)
        {
            return true;
        }
        return false;
    }

    public bool CheckNTPositionXZ(NTPositionXZ ptxz)
    {
        if (this.start.xz.x <= ptxz.x && ptxz.x <= this.end.xz.x && this.start.xz.z <= ptxz.z && ptxz.z <= this.end.xz.z)
        {
            return true;
        }
        return false;
    }

    public void CheckStartEnd()
    {
        this.start.xz.ReplaceMin(ref this.end.xz);
    }

    public void SetSize()
    {
        this.size.XZSet2((this.end.xz.x - this.start.xz.x) + 1, (this.end.xz.z - this.start.xz.z) + 1);
    }

    public int GetSizeXZ()
    {
        // The product of the cached sizes, which reflects the corners only as of the last Set,
        // copy or SetSize.
        return this.size.xz.x * this.size.xz.z;
    }

    public int GetSizeX()
    {
        return this.size.xz.x;
    }

    public int GetSizeZ()
    {
        return this.size.xz.z;
    }

    public void Clear()
    {
        // Clears size along with the corners, without recomputing it.
        this.start.Clear();
        this.end.Clear();
        this.size.Clear();
    }
}
