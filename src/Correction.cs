/*
 * Serializable pair of socket and count, both 0 by default, copied field by field by the copy
 * constructor or by Set.
 */
using UnityEngine;

[System.Serializable]
public class Correction
{
    public int socket;
    public int count;

    public Correction()
    {
        socket = 0;
        count = 0;
    }

    public Correction(Correction dat)
    {
        socket = dat.socket;
        count = dat.count;
    }

    public void Set(Correction dat)
    {
        socket = dat.socket;
        count = dat.count;
    }
}
