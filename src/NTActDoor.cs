/*
 * Describes a door action as a header plus door fields, and turns a facing angle into direction
 * bits, open types and neighbouring cell numbers. Each angle method adds 360 to a negative angle
 * and then picks one of four 90-degree quarters. Each method maps those quarters to its own
 * values. The copy constructor and Set build a fresh head and data and copy each field into them.
 */
using System;

[Serializable]
public class NTActDoor
{
    public NTActHeader head;

    public NTActDoorMember data;

    public NTActDoor()
    {
        head = new NTActHeader();
        data = new NTActDoorMember();
        head.actionIndex = -1;
        head.actionOffset = -1;
        head.actionType = 16;
        data.playerAnimFlg = true;
        data.actionPosition = new NTPosition(0, 0);
        data.actionActive = true;
        data.doorAnimFlg = true;
        data.keyFlg = true;
        // 15 is 1|2|4|8, so every direction bit tested by OpenTypeCheck is set.
        data.actionDir = 15;
        data.switchDir = 0;
        data.lockFlg = true;
        data.lockFlgInit = true;
        data.switchType = 0;
        data.doorState = 0;
        data.itemNo = -1;
        data.itemUsage = -1;
        data.mapNo = -1;
        data.mapActionIndex = -1;
        data.procSwitch = 0;
        data.procSwitch2 = 0;
        data.hideFlg = false;
        data.endFlg = false;
        data.initType = 1;
    }

    public NTActDoor(NTActDoor ad)
    {
        head = new NTActHeader();
        data = new NTActDoorMember();
        head.actionIndex = ad.head.actionIndex;
        head.actionOffset = ad.head.actionOffset;
        head.actionType = ad.head.actionType;
        data.playerAnimFlg = ad.data.playerAnimFlg;
        data.actionPosition = ad.data.actionPosition;
        data.actionActive = ad.data.actionActive;
        data.doorAnimFlg = ad.data.doorAnimFlg;
        data.keyFlg = ad.data.keyFlg;
        data.actionDir = ad.data.actionDir;
        data.switchDir = ad.data.switchDir;
        data.lockFlg = ad.data.lockFlg;
        data.lockFlgInit = ad.data.lockFlgInit;
        data.switchType = ad.data.switchType;
        data.doorState = ad.data.doorState;
        data.itemNo = ad.data.itemNo;
        data.itemUsage = ad.data.itemUsage;
        data.mapNo = ad.data.mapNo;
        data.mapActionIndex = ad.data.mapActionIndex;
        data.procSwitch = ad.data.procSwitch;
        data.procSwitch2 = ad.data.procSwitch2;
        data.hideFlg = ad.data.hideFlg;
        data.endFlg = ad.data.endFlg;
        data.initType = ad.data.initType;
    }

    public void Set(NTActDoor ad)
    {
        // Replaces head and data with new objects instead of writing into the old ones. Code still
        // holding the old head or data keeps the old values.
        head = new NTActHeader();
        data = new NTActDoorMember();
        head.actionIndex = ad.head.actionIndex;
        head.actionOffset = ad.head.actionOffset;
        head.actionType = ad.head.actionType;
        data.playerAnimFlg = ad.data.playerAnimFlg;
        data.actionPosition = ad.data.actionPosition;
        data.actionActive = ad.data.actionActive;
        data.doorAnimFlg = ad.data.doorAnimFlg;
        data.keyFlg = ad.data.keyFlg;
        data.actionDir = ad.data.actionDir;
        data.switchDir = ad.data.switchDir;
        data.lockFlg = ad.data.lockFlg;
        data.lockFlgInit = ad.data.lockFlgInit;
        data.switchType = ad.data.switchType;
        data.doorState = ad.data.doorState;
        data.itemNo = ad.data.itemNo;
        data.itemUsage = ad.data.itemUsage;
        data.mapNo = ad.data.mapNo;
        data.mapActionIndex = ad.data.mapActionIndex;
        data.procSwitch = ad.data.procSwitch;
        data.procSwitch2 = ad.data.procSwitch2;
        data.hideFlg = ad.data.hideFlg;
        data.endFlg = ad.data.endFlg;
        data.initType = ad.data.initType;
    }

    /// <summary>
    /// Returns 1 when dir shares any bit with chk and flg is true, 16 when it shares one and flg is
    /// false, and 0 otherwise. Because the two nonzero results differ, callers can OR them
    /// together.
    /// </summary>
    public int OpenTypeSet(int dir, int chk, bool flg)
    {
        if ((dir & chk) != 0)
        {
            if (flg)
            {
                return 1;
            }
            return 16;
        }
        return 0;
    }

    public int OpenTypeCheck(int dir1, int dir2, float rty)
    {
        int result = 0;
        // Angles from -360 up to 360 end up in the range 0 to 360. Anything below -360 stays
        // negative and falls into the first branch, and anything at 360 or more falls into the
        // last.
        float angle = ((rty >= 0f) ? rty : (rty + 360f));
        if (angle < 90f)
        {
            // The quarter picks the bit: 8 below 90, 1 below 180, 2 below 270 and 4 otherwise.
            // dir1 is tested with flg true and dir2 with flg false. For example, rty -30 becomes
            // 330 and uses bit 4. With dir1 5 and dir2 4, both contain that bit, giving 1|16 = 17.
            result |= OpenTypeSet(dir1, 8, true);
            result |= OpenTypeSet(dir2, 8, false);
        }
        else if (angle < 180f)
        {
            result |= OpenTypeSet(dir1, 1, true);
            result |= OpenTypeSet(dir2, 1, false);
        }
        else if (angle < 270f)
        {
            result |= OpenTypeSet(dir1, 2, true);
            result |= OpenTypeSet(dir2, 2, false);
        }
        else
        {
            result |= OpenTypeSet(dir1, 4, true);
            result |= OpenTypeSet(dir2, 4, false);
        }
        return result;
    }

    /// <summary>
    /// Returns 1, 2, 4 or 8 for the quarters starting at 0, 90, 180 and 270. For example, -100
    /// becomes 260 and returns 4.
    /// </summary>
    public int ActDir(float rty)
    {
        float angle = ((rty >= 0f) ? rty : (rty + 360f));
        if (angle < 90f)
        {
            return 1;
        }
        if (angle < 180f)
        {
            return 2;
        }
        if (angle < 270f)
        {
            return 4;
        }
        return 8;
    }

    public int ActDirCheck(NTPositionXZ obj, NTPositionXZ ply, float rty)
    {
        float angle = ((rty >= 0f) ? rty : (rty + 360f));
        // When the object and the player share a cell, the result is the same as ActDir. Otherwise
        // each quarter gets its own code, 14, 18, 11 or 12, none of which equals 1, 2, 4 or 8.
        if (obj.x == ply.x && obj.z == ply.z)
        {
            if (angle < 90f)
            {
                return 1;
            }
            if (angle < 180f)
            {
                return 2;
            }
            if (angle < 270f)
            {
                return 4;
            }
            return 8;
        }
        if (angle < 90f)
        {
            return 14;
        }
        if (angle < 180f)
        {
            return 18;
        }
        if (angle < 270f)
        {
            return 11;
        }
        return 12;
    }

    public int ActOutsideMapNo(NTPositionXZ obj, float rty, int ran)
    {
        // Offsets obj by ran along the quarter's axis and returns XZ2No of the result. Below 90 it
        // adds to z, below 180 it adds to x, below 270 it subtracts from z, and otherwise it
        // subtracts from x. For example, rty 200 with ran 1 lowers z by one.
        float angle = ((rty >= 0f) ? rty : (rty + 360f));
        if (angle < 90f)
        {
            obj.AddZ(ran);
            return obj.XZ2No();
        }
        if (angle < 180f)
        {
            obj.AddX(ran);
            return obj.XZ2No();
        }
        if (angle < 270f)
        {
            obj.SubZ(ran);
            return obj.XZ2No();
        }
        obj.SubX(ran);
        return obj.XZ2No();
    }
}
