/*
 * Adds defaults, setters and Clear to the NTActChangeMember fields. Clear restores the
 * constructor's values, but reuses the existing targetPosition and damage objects instead of
 * creating new ones.
 */
using System;

[Serializable]
public class NTActChange : NTActChangeMember
{
    public NTActChange()
    {
        base.mapNo = -1;
        base.mapActionIndex = -1;
        base.mapActionType = -1;
        base.activeFlg = false;
        base.lockFlg = false;
        base.lockDir = 0;
        base.targetPosition = new NTPosition(0, 0);
        base.actionDir = 1;
        base.damage = new NTDamage();
    }

    public void SetMapNo(int arg)
    {
        base.mapNo = arg;
    }

    public void SetMapActionIndex(int arg)
    {
        base.mapActionIndex = arg;
    }

    public void SetMapActionType(int arg)
    {
        base.mapActionType = arg;
    }

    public void SetActiveFlg(bool arg)
    {
        base.activeFlg = arg;
    }

    public void SetLockFlg(bool arg)
    {
        base.lockFlg = arg;
    }

    public void SetLockDir(int arg)
    {
        base.lockDir = arg;
    }

    /// <summary>
    /// Sets the target position and the action direction together. The position goes through NTPSet
    /// on the existing targetPosition.
    /// </summary>
    public void SetTargetPosition(NTPosition wk, int dr)
    {
        base.targetPosition.NTPSet(wk);
        base.actionDir = dr;
    }

    /// <summary>
    /// Goes through damage.Set on the object created in the constructor, so damage must not be
    /// null.
    /// </summary>
    public void SetDamage(NTDamage dm)
    {
        base.damage.Set(dm);
    }

    public void Clear()
    {
        base.mapNo = -1;
        base.mapActionIndex = -1;
        base.mapActionType = -1;
        base.activeFlg = false;
        base.lockFlg = false;
        base.lockDir = 0;
        base.targetPosition.Clear();
        base.actionDir = 1;
        base.damage.Clear();
    }
}
