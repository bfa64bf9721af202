/*
 * Serializable chapter prerequisite that pairs a chapter id with a required level, defaulting to
 * id -1 and level 0. The copy constructor and Set both copy the two fields.
 */
using UnityEngine;
using System;

/// <summary>
/// 前提条件クラス
/// </summary>
[Serializable]
public class Premise
{
    public int id;              //! チャプターID
    public int level;           //! 必要レベル

    public Premise()
    {
        id = -1;
        level = 0;
    }
    public Premise(Premise dat)
    {
        id = dat.id;
        level = dat.level;
    }
    public void Set(Premise dat)
    {
        id = dat.id;
        level = dat.level;
    }
}
