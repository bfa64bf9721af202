/*
 * Gives the NTActDestroyMember fields their defaults, with actionType 8, and tracks whether the
 * action is running through endFlg. ActStart clears endFlg and ActEnd sets it. The copy
 * constructor copies each field from ad.
 */
using System;
using UnityEngine;

[Serializable]
public class NTActDestroy : NTActDestroyMember
{
    public NTActDestroy()
    {
        actionIndex = -1;
        actionOffset = -1;
        actionType = 8;
        playerAnimFlg = false;
        actionPosition = new NTPosition(0, 0);
        actionActive = false;
        breakType = -1;
        itemNo = -1;
        itemUsage = -1;
        // A new action begins in the ended state and stays there until ActStart is called.
        endFlg = true;
        initType = 1;
    }

    public NTActDestroy(NTActDestroy ad)
    {
        actionIndex = ad.actionIndex;
        actionOffset = ad.actionOffset;
        actionType = ad.actionType;
        playerAnimFlg = ad.playerAnimFlg;
        actionPosition = ad.actionPosition;
        actionActive = ad.actionActive;
        breakType = ad.breakType;
        itemNo = ad.itemNo;
        itemUsage = ad.itemUsage;
        endFlg = ad.endFlg;
        initType = ad.initType;
    }

    public void ActStart()
    {
        endFlg = false;
    }

    public void ActEnd()
    {
        endFlg = true;
    }

    /// <summary>
    /// Returns true whenever no action is running, including right after construction.
    /// </summary>
    public bool EndFlg()
    {
        return endFlg;
    }
}
