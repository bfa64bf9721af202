/*
 * Holds the plain data records for a tile-based game: item stats, a snapshot of keyboard key
 * states, per-cell map data with movement bits and a lock flag, a cost-only copy of that cell, a
 * search node, and grid positions. Grid positions live on a 50 by 50 board, and each cell spans 3
 * world units, so a world coordinate is the cell index times 3. NTNode and NTPosition build on
 * NTPositionXZ, whose constructors and setters force out-of-range coordinates to 0. NTMapDataSym
 * can take a snapshot of an NTMapData cell through Set. Every lock and unlock method on a map cell
 * only changes the direction bits while its lockSwitch is 0.
 */
using System;
using UnityEngine;



// プレイヤーが装備しているアイテム群ｗ
[Serializable]
public class NTItemData : NTItemDataMember
{
    /// <summary>
    /// An empty item uses -1 for id, rank, articlesEffect and weaponSkill, a space for itemClass,
    /// null for every string and 0 for the other numbers, so callers can test id against -1 to spot
    /// an unset slot.
    /// </summary>
    public NTItemData()
    {
        id = -1;
        name = null;
        itemClass = ' ';
        rank = -1;
        type = null;
        priceBase = 0;
        category = null;
        expert = null;
        equipment = null;
        limitedPhysical = 0;
        limitedMagic = 0;
        guard = 0;
        enchantLimit = 0;
        addStatusHP = 0;
        addStatusMP = 0;
        addStatusPOW = 0;
        addStatusDEF = 0;
        addStatusAGI = 0;
        addStatusTEC = 0;
        addStatusMAG = 0;
        addStatusFAI = 0;
        addStatusSHE = 0;
        articlesEffect = -1;
        weaponSkill = -1;
        articlesUseLimit = 0;
        speciality0 = null;
        speciality1 = null;
        speciality2 = null;
        speciality3 = null;
        socketClass = null;
        equipLimitChara = 0;
        equipLimitSexual = 0;
        equipLimitUnique = null;
        comment = null;
        image0 = null;
        image1 = null;
        image2 = null;
        image3 = null;
    }

    /// <summary>
    /// Copies every field of it one by one; strings are immutable, so sharing them between the two
    /// items is harmless. A field added to NTItemDataMember must also be added here and to the
    /// default constructor, or copies will silently lose it.
    /// </summary>
    public NTItemData(NTItemData it)
    {
        id = it.id;
        name = it.name;
        itemClass = it.itemClass;
        rank = it.rank;
        type = it.type;
        priceBase = it.priceBase;
        category = it.category;
        expert = it.expert;
        equipment = it.equipment;
        limitedPhysical = it.limitedPhysical;
        limitedMagic = it.limitedMagic;
        guard = it.guard;
        enchantLimit = it.enchantLimit;
        addStatusHP = it.addStatusHP;
        addStatusMP = it.addStatusMP;
        addStatusPOW = it.addStatusPOW;
        addStatusDEF = it.addStatusDEF;
        addStatusAGI = it.addStatusAGI;
        addStatusTEC = it.addStatusTEC;
        addStatusMAG = it.addStatusMAG;
        addStatusFAI = it.addStatusFAI;
        addStatusSHE = it.addStatusSHE;
        articlesEffect = it.articlesEffect;
        weaponSkill = it.weaponSkill;
        articlesUseLimit = it.articlesUseLimit;
        speciality0 = it.speciality0;
        speciality1 = it.speciality1;
        speciality2 = it.speciality2;
        speciality3 = it.speciality3;
        socketClass = it.socketClass;
        equipLimitChara = it.equipLimitChara;
        equipLimitSexual = it.equipLimitSexual;
        equipLimitUnique = it.equipLimitUnique;
        comment = it.comment;
        image0 = it.image0;
        image1 = it.image1;
        image2 = it.image2;
        image3 = it.image3;
    }
}

/// <summary>
/// Only the field layout of an item, kept apart from the constructors so the serialized shape is
/// easy to read; NTItemData adds the default and copy constructors.
/// </summary>
[Serializable]
public class NTItemDataMember
{
    public int id;
    public string name;
    public char itemClass;
    public int rank;
    public string type;
    public int priceBase;
    public string category;
    public string expert;
    public string equipment;
    public int limitedPhysical;
    public int limitedMagic;
    public int guard;
    public int enchantLimit;
    public int addStatusHP;
    public int addStatusMP;
    public int addStatusPOW;
    public int addStatusDEF;
    public int addStatusAGI;
    public int addStatusTEC;
    public int addStatusMAG;
    public int addStatusFAI;
    public int addStatusSHE;
    public int articlesEffect;
    public int weaponSkill;
    public int articlesUseLimit;
    public string speciality0;
    public string speciality1;
    public string speciality2;
    public string speciality3;
    public string socketClass;
    public int equipLimitChara;
    public int equipLimitSexual;
    public string equipLimitUnique;
    public string comment;
    public string image0;
    public string image1;
    public string image2;
    public string image3;
}

/// <summary>
/// A set of pressed or not-pressed flags, one per key it tracks; all flags start false and Clear
/// returns them to that state.
/// </summary>
[Serializable]
public class NTInputKeyList : NTInputKeyListMember
{
    /// <summary>
    /// Sets the same fields that Clear does; both lists must be kept in step with
    /// NTInputKeyListMember when a key is added.
    /// </summary>
    public NTInputKeyList()
    {
        inputArrowUp = false;
        inputArrowDown = false;
        inputArrowRight = false;
        inputArrowLeft = false;
        inputKeySpace = false;
        inputKeyShift = false;
        inputKeyCtrl = false;
        inputKeyAlt = false;
        inputKeyQ = false;
        inputKeyW = false;
        inputKeyE = false;
        inputKeyA = false;
        inputKeyS = false;
        inputKeyD = false;
        inputKeyZ = false;
        inputKeyX = false;
        inputKeyC = false;
        inputKeyF1 = false;
        inputKeyF2 = false;
        inputKeyF3 = false;
        inputKeyF4 = false;
        inputKeyF5 = false;
        inputKeyF6 = false;
        inputKeyF7 = false;
        inputKeyF8 = false;
        inputKeyF9 = false;
        inputKeyF10 = false;
        inputKeyF11 = false;
        inputKeyF12 = false;
        inputKey1 = false;
        inputKey2 = false;
        inputKey3 = false;
        inputKey4 = false;
        inputKey5 = false;
        inputKey6 = false;
        inputKey7 = false;
        inputKey8 = false;
        inputKey9 = false;
        inputKey0 = false;
    }

    /// <summary>
    /// Resets every flag to false so one object can be reused for the next input snapshot without
    /// allocating a new one.
    /// </summary>
    public void Clear()
    {
        inputArrowUp = false;
        inputArrowDown = false;
        inputArrowRight = false;
        inputArrowLeft = false;
        inputKeySpace = false;
        inputKeyShift = false;
        inputKeyCtrl = false;
        inputKeyAlt = false;
        inputKeyQ = false;
        inputKeyW = false;
        inputKeyE = false;
        inputKeyA = false;
        inputKeyS = false;
        inputKeyD = false;
        inputKeyZ = false;
        inputKeyX = false;
        inputKeyC = false;
        inputKeyF1 = false;
        inputKeyF2 = false;
        inputKeyF3 = false;
        inputKeyF4 = false;
        inputKeyF5 = false;
        inputKeyF6 = false;
        inputKeyF7 = false;
        inputKeyF8 = false;
        inputKeyF9 = false;
        inputKeyF10 = false;
        inputKeyF11 = false;
        inputKeyF12 = false;
        inputKey1 = false;
        inputKey2 = false;
        inputKey3 = false;
        inputKey4 = false;
        inputKey5 = false;
        inputKey6 = false;
        inputKey7 = false;
        inputKey8 = false;
        inputKey9 = false;
        inputKey0 = false;
    }
}

/// <summary>
/// Field layout for the key snapshot; each bool is true only while the caller marks that key as
/// pressed.
/// </summary>
[Serializable]
public class NTInputKeyListMember
{
    public bool inputArrowUp;
    public bool inputArrowDown;
    public bool inputArrowRight;
    public bool inputArrowLeft;
    public bool inputKeySpace;
    public bool inputKeyShift;
    public bool inputKeyCtrl;
    public bool inputKeyAlt;
    public bool inputKeyQ;
    public bool inputKeyW;
    public bool inputKeyE;
    public bool inputKeyA;
    public bool inputKeyS;
    public bool inputKeyD;
    public bool inputKeyZ;
    public bool inputKeyX;
    public bool inputKeyC;
    public bool inputKeyF1;
    public bool inputKeyF2;
    public bool inputKeyF3;
    public bool inputKeyF4;
    public bool inputKeyF5;
    public bool inputKeyF6;
    public bool inputKeyF7;
    public bool inputKeyF8;
    public bool inputKeyF9;
    public bool inputKeyF10;
    public bool inputKeyF11;
    public bool inputKeyF12;
    public bool inputKey1;
    public bool inputKey2;
    public bool inputKey3;
    public bool inputKey4;
    public bool inputKey5;
    public bool inputKey6;
    public bool inputKey7;
    public bool inputKey8;
    public bool inputKey9;
    public bool inputKey0;
}

// マップオブジェクトのデーター
[Serializable]
public class NTMapData
{
    public int objectNo; // オブジェクトマスターの番号

    public Vector3S position; // 場所
    public QuaternionS rotation; // 回転

    public int cost; // 移動コスと

    // 方向と移動できるかのビットフラグ
    // 0x0000000f bit0-bit3 0→移動できない 1→移動できる bit0が北 時計回りに向きが変わる
    // 0x00000f00 bit8-bit11 0→移動できない 1→移動できる bit0が北 時計回りに向きが変わる
    public int directBit;

    public int lockSwitch; // 開いているか閉じているか

    public int type;           // ブロックセットやオブジェクトタイプ,テクスチャー番号

    public int actionType;     // マップアクションのタイプ

    public int soundNo; // 環境音の関連番号 配置する時に設定して変更できない

    public int rndEncListNo; // ランダムエンカウントリスト番号

    // リザーブ番号
    // TourchLightだと
    // reserve1は 灯篭棒の数
    // reserve2は 灯篭棒の方向
    public int reserve1;
    public int reserve2;
    public int reserve3;
    public int reserve4;
    public int reserve5;

    /// <summary>
    /// The empty constructor leaves every field at its C# default, so directBit and lockSwitch
    /// start at 0 (no open side, unlocked) and none of the -1 markers that Init writes are applied.
    /// </summary>
    public NTMapData()
    {

    }

    /// <summary>
    /// Unlike Set(NTMapData), this constructor also copies reserve1 to reserve5, so a
    /// random-encounter number parked in reserve1 travels with the copy.
    /// </summary>
    public NTMapData(NTMapData md)
    {
        objectNo = md.objectNo;
        position = md.position;
        rotation = md.rotation;
        cost = md.cost;
        directBit = md.directBit;
        lockSwitch = md.lockSwitch;
        type = md.type;
        actionType = md.actionType;
        soundNo = md.soundNo;
        rndEncListNo = md.rndEncListNo;

        reserve1 = md.reserve1;
        reserve2 = md.reserve2;
        reserve3 = md.reserve3;
        reserve4 = md.reserve4;
        reserve5 = md.reserve5;
    }

    /// <summary>
    /// Builds a cell from raw values, including all five reserves; the argument order must match
    /// the field order shown here.
    /// </summary>
    public NTMapData(int objno, Vector3 pos, Quaternion rot, int cos, int db, int ls, int typ, int act, int sno, int lno, int re1, int re2, int re3, int re4, int re5)
    {
        objectNo = objno;
        position.Fill(pos);
        rotation.Fill(rot);
        cost = cos;
        directBit = db;
        lockSwitch = ls;
        type = typ;
        actionType = act;
        soundNo = sno;
        rndEncListNo = lno;

        reserve1 = re1;
        reserve2 = re2;
        reserve3 = re3;
        reserve4 = re4;
        reserve5 = re5;
    }

    // 引数にクラス
    public void Set(NTMapData md)
    {
        // objectNoはそのままこうみたいへコピー（ディープコピー）
        objectNo = md.objectNo;

        // reserve1 to reserve5 are not copied, so this cell keeps its own reserves. If md has
        // rndEncListNo -2, a later SetOnRndEnc on this cell restores this cell's reserve1, not
        // md's.
        position = md.position;
        rotation = md.rotation;
        cost = md.cost;
        directBit = md.directBit;
        lockSwitch = md.lockSwitch;
        type = md.type;
        actionType = md.actionType;
        soundNo = md.soundNo;
        rndEncListNo = md.rndEncListNo;
    }

    // 引数にベタ値
    public void Set(int objno, Vector3 pos, Quaternion rot, int cos, int db, int ls, int typ, int act, int sno, int lno)
    {
        // こぴはベタ同士で、ディープコピー 浅いコピーはなし
        objectNo = objno;

        // Like the other Set, this overload leaves reserve1 to reserve5 unchanged.
        position.Fill(pos);
        rotation.Fill(rot);
        cost = cos;
        directBit = db;
        lockSwitch = ls;
        type = typ;
        actionType = act;
        soundNo = sno;
        rndEncListNo = lno;
    }

    // いまいちわからんクラスで初期化する用
    public void BlockSet(NTBlockData md)
    {
        // Takes only cost, type, soundNo and rndEncListNo from the block; objectNo, position,
        // rotation, directBit, lockSwitch and the reserves keep their values.
        cost = md.cost;
        type = md.type;
        soundNo = md.soundNo;
        rndEncListNo = md.rndEncListNo;
    }

    // ランダムエンカウントのオフオン
    // rndEncListNoは６４よりも大きい奴を作れないので客封ビットは使えず、既封だとしたらreserve1でも使うか
    public void SetOffRndEnc()
    {
        // Parks the list number in reserve1 so that SetOnRndEnc can restore it, and marks the cell
        // -2 (off, parked) apart from -1 (never had encounters). This overwrites whatever reserve1
        // held, such as the torch count for TourchLight cells.
        if (rndEncListNo > -1)
        {
            reserve1 = rndEncListNo;
            rndEncListNo = -2;
        }
    }
    public void SetOnRndEnc()
    {
        // Only restores a list number that SetOffRndEnc parked. If reserve1 was changed in
        // between, that value becomes the list number.
        if (rndEncListNo == -2)
        {
            rndEncListNo = reserve1;
        }
    }
    /// <summary>
    /// Returns the raw value, so a caller sees -2 while encounters are switched off and -1 when the
    /// cell never had a list.
    /// </summary>
    public int GetRndEncNo()
    {
        return rndEncListNo;
    }
    /// <summary>
    /// Writes the number directly. If the cell was parked at -2, a new value here means SetOnRndEnc
    /// no longer restores reserve1. The assigned value is returned.
    /// </summary>
    public int SetRndEncNo(int encno)
    {
        return rndEncListNo = encno;
    }

    /// <summary>
    /// dir 0 to 3 test bits 0 to 3, and dir 10 to 13 test bits 4 to 7. Any other dir, or any
    /// nonzero lockSwitch, gives false. Example: directBit 0x0005, lockSwitch 0, dir 2 tests 0x0004
    /// and returns true.
    /// </summary>
    public bool ChakeDirect1(int dir)
    {
        bool ret = false;

        switch (dir)
        {
            case 0: if ((directBit & 0x0001) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 1: if ((directBit & 0x0002) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 2: if ((directBit & 0x0004) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 3: if ((directBit & 0x0008) != 0x0000 && lockSwitch == 0) ret = true; break;

            case 10: if ((directBit & 0x0010) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 11: if ((directBit & 0x0020) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 12: if ((directBit & 0x0040) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 13: if ((directBit & 0x0080) != 0x0000 && lockSwitch == 0) ret = true; break;
        }
        return ret;
    }

    /// <summary>
    /// dir must be a single-bit mask from 0x0001 to 0x0080. A combined mask such as 0x0003 matches
    /// no case and returns false, even when both bits are open.
    /// </summary>
    public bool CheckDirect2(int dir)
    {
        bool ret = false;

        switch (dir)
        {
            case 0x0001: if ((directBit & 0x0001) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 0x0002: if ((directBit & 0x0002) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 0x0004: if ((directBit & 0x0004) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 0x0008: if ((directBit & 0x0008) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 0x0010: if ((directBit & 0x0010) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 0x0020: if ((directBit & 0x0020) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 0x0040: if ((directBit & 0x0040) != 0x0000 && lockSwitch == 0) ret = true; break;
            case 0x0080: if ((directBit & 0x0080) != 0x0000 && lockSwitch == 0) ret = true; break;
        }
        return ret;
    }

    /// <summary>
    /// Takes a direction index, not a mask: db 2 sets bit 0x0004. Values outside 0 to 3 are
    /// ignored, so bits 4 and above cannot be set this way.
    /// </summary>
    public void OnDirect0001(int db)
    {
        if (db >= 0 && db <= 0x3)
        {
            directBit |= (1 << db);
        }
    }

    /// <summary>
    /// Takes a mask and applies it only when its low byte is nonzero. The whole mask is then ORed
    /// in: 0x0101 sets both 0x0001 and the locked bit 0x0100, while 0x0100 alone is ignored.
    /// </summary>
    public void OnDirect0002(int db)
    {
        if ((db & 0xff) > 0)
        {
            directBit |= db;
        }
    }

    /// <summary>
    /// Index counterpart of OnDirect0001: db 3 clears bit 0x0008, and indexes outside 0 to 3 change
    /// nothing.
    /// </summary>
    public void OffDirect0001(int db)
    {
        if (db >= 0 && db <= 0x3)
        {
            directBit &= ~(1 << db);
        }
    }

    /// <summary>
    /// Mask counterpart of OnDirect0002, with the same low-byte gate; every bit set in db is
    /// cleared, including bits above the low byte.
    /// </summary>
    public void OffDirect0002(int db)
    {
        if ((db & 0xff) > 0)
        {
            directBit &= ~db;
        }
    }

    /// <summary>
    /// Gives only the open sides, bits 0 to 3; sides parked by LockDir in bits 8 to 11 are not
    /// included.
    /// </summary>
    public int GetDirect0001()
    {
        return (directBit & 0xf);
    }

    public void ClearDirectAll()
    {
        directBit = 0;
    }

    /// <summary>
    /// The 0xfff0 mask clears bits 0 to 3 and also any bit above bit 15, while bits 4 to 15
    /// survive.
    /// </summary>
    public void ClearDirect0001()
    {
        directBit &= 0xfff0;
    }

    /// <summary>
    /// The 0xff0f mask clears bits 4 to 7 and also any bit above bit 15, keeping the open sides in
    /// bits 0 to 3 and the locked sides in bits 8 to 11.
    /// </summary>
    public void ClearDirect0010()
    {
        directBit &= 0xff0f;
    }

    // ロック機能
    public bool LockSwitchCheck()
    {
        // 0が開いている -1が閉まって鍵がかかっている
        if (lockSwitch == 0)
        {
            return true;
        }
        // Any nonzero value, not only -1, counts as closed here and in every direction check.
        return false;
    }

    /// <summary>
    /// true opens the cell (0) and false closes it (-1). While it is closed, the LockDir and
    /// UnlockDir family change nothing.
    /// </summary>
    public void LockSwitchSet(bool sw)
    {
        if (sw)
        {
            lockSwitch = 0;
        }
        else
        {
            lockSwitch = -1;
        }
    }

    /// <summary>
    /// Moves each requested side that is currently open from bit n to bit n+8, so it is closed but
    /// remembered. Example: directBit 0x0005 with db 0x0001 becomes 0x0104. Sides requested but not
    /// open are left alone.
    /// </summary>
    public void LockDir(int db)
    {
        if (lockSwitch == 0)
        {
            if ((db & 0x0001) != 0 && (directBit & 0x0001) != 0)
            {
                directBit |= 0x0100;
                directBit &= ~0x0001;
            }
            if ((db & 0x0002) != 0 && (directBit & 0x0002) != 0)
            {
                directBit |= 0x0200;
                directBit &= ~0x0002;
            }
            if ((db & 0x0004) != 0 && (directBit & 0x0004) != 0)
            {
                directBit |= 0x0400;
                directBit &= ~0x0004;
            }
            if ((db & 0x0008) != 0 && (directBit & 0x0008) != 0)
            {
                directBit |= 0x0800;
                directBit &= ~0x0008;
            }
        }
    }

    /// <summary>
    /// Moves all open sides to the locked bits in one step. Example: 0x000B becomes 0x0B0B after
    /// the OR, then 0x0B00 after the low nibble is cleared. The OR does not touch the low nibble,
    /// so the mask read on the next line is still the original 0x000B.
    /// </summary>
    public void LockDirAll()
    {
        if (lockSwitch == 0)
        {
            directBit |= (directBit & 0x000f) << 8;
            directBit &= ~(directBit & 0x000f);
        }
    }

    /// <summary>
    /// Reverse of LockDir: a requested side reopens only if its bit in 8 to 11 is set. Example:
    /// 0x0104 with db 0x0001 becomes 0x0005; db 0x0002 would change nothing.
    /// </summary>
    public void UnlockDir(int db)
    {
        if (lockSwitch == 0)
        {
            if ((db & 0x0001) != 0 && (directBit & 0x0100) != 0)
            {
                directBit |= 0x0001;
                directBit &= ~0x0100;
            }
            if ((db & 0x0002) != 0 && (directBit & 0x0200) != 0)
            {
                directBit |= 0x0002;
                directBit &= ~0x0200;
            }
            if ((db & 0x0004) != 0 && (directBit & 0x0400) != 0)
            {
                directBit |= 0x0004;
                directBit &= ~0x0400;
            }
            if ((db & 0x0008) != 0 && (directBit & 0x0800) != 0)
            {
                directBit |= 0x0008;
                directBit &= ~0x0800;
            }
        }
    }

    /// <summary>
    /// Unlike UnlockDir, this opens every requested side whether or not it was locked, and clears
    /// the matching locked bit. Example: directBit 0 with db 0x0002 becomes 0x0002.
    /// </summary>
    public void UnlockDir2(int db)
    {
        if (lockSwitch == 0)
        {
            if ((db & 0x0001) != 0)
            {
                directBit |= 0x0001;
                directBit &= ~0x0100;
            }
            if ((db & 0x0002) != 0)
            {
                directBit |= 0x0002;
                directBit &= ~0x0200;
            }
            if ((db & 0x0004) != 0)
            {
                directBit |= 0x0004;
                directBit &= ~0x0400;
            }
            if ((db & 0x0008) != 0)
            {
                directBit |= 0x0008;
                directBit &= ~0x0800;
            }
        }
    }

    /// <summary>
    /// Reverse of LockDirAll. Example: 0x0B00 becomes 0x0B0B after the OR, then 0x000B after the
    /// high nibble is cleared. Any side already open in the low nibble stays open.
    /// </summary>
    public void UnlockDirAll()
    {
        if (lockSwitch == 0)
        {
            directBit |= (directBit & 0x0f00) >> 8;
            directBit &= ~(directBit & 0x0f00);
        }
    }

    // 初期化
    public void Init()
    {
        // Resets the cell to "no object" markers (-1) with no open sides and unlocked. The
        // reserves are not reset, so a number parked by SetOffRndEnc survives Init.
        objectNo = -1;
        position.Fill(Vector3.zero);
        rotation.Fill(Quaternion.identity);
        cost = -1;
        directBit = 0;
        lockSwitch = 0;
        type = -1;
        actionType = -1;
        soundNo = -1;
        rndEncListNo = -1;
    }
}

// シンボルデフォで使うコスト部分のみ
[Serializable]
public class NTMapDataSym
{
    /// <summary>
    /// A cell's cost, direction bits and lock flag alone; the bit layout of directBit and the
    /// meaning of lockSwitch match NTMapData.
    /// </summary>
    public int cost; // 移動コスと

    // 方向と移動できるかのビットフラグ
    // 0x0000000f bit0-bit3 0→移動できない 1→移動できる bit0が北 時計回りに向きが変わる
    // 0x00000f00 bit8-bit11 0→移動できない 1→移動できる bit0が北 時計回りに向きが変わる
    public int directBit;
    public int lockSwitch; // 開いているか閉じているか

    /// <summary>
    /// Starts at cost -1, with no open sides and unlocked, the same values Clear writes.
    /// </summary>
    public NTMapDataSym()
    {
        cost = -1;
        directBit = 0x0000;
        lockSwitch = 0;
    }

    public NTMapDataSym(NTMapDataSym dat)
    {
        cost = dat.cost;
        directBit = dat.directBit;
        lockSwitch = dat.lockSwitch;
    }

    public void Set(NTMapDataSym dat)
    {
        cost = dat.cost;
        directBit = dat.directBit;
        lockSwitch = dat.lockSwitch;
    }

    // 引数にクラス
    public void Set(NTMapData dat)
    {
        // Takes a snapshot of a full map cell's cost and passability; later changes to dat are not
        // seen here.
        cost = dat.cost;
        directBit = dat.directBit;
        lockSwitch = dat.lockSwitch;
    }

    public void Clear()
    {
        cost = -1;
        directBit = 0x0000;
        lockSwitch = 0;
    }

    /// <summary>
    /// Same rule as NTMapData.LockSwitchCheck: only 0 counts as open.
    /// </summary>
    public bool LockSwitchCheck()
    {
        // 0が開いている -1が閉まって鍵がかかっている
        if (lockSwitch == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same mapping as NTMapData.ChakeDirect1: dir 0 to 3 and 10 to 13 select bits 0 to 7, anything
    /// else gives false.
    /// </summary>
    public bool ChakeDirect1(int dir)
    {
        bool ret = false;

        switch (dir)
        {
            case 0: if ((directBit & 0x0001) != 0x0000 && lockSwitch == 0x00) ret = true; break;
            case 1: if ((directBit & 0x0002) != 0x0000 && lockSwitch == 0x00) ret = true; break;
            case 2: if ((directBit & 0x0004) != 0x0000 && lockSwitch == 0x00) ret = true; break;
            case 3: if ((directBit & 0x0008) != 0x0000 && lockSwitch == 0x00) ret = true; break;

            case 10: if ((directBit & 0x0010) != 0x0000 && lockSwitch == 0x00) ret = true; break;
            case 11: if ((directBit & 0x0020) != 0x0000 && lockSwitch == 0x00) ret = true; break;
            case 12: if ((directBit & 0x0040) != 0x0000 && lockSwitch == 0x00) ret = true; break;
            case 13: if ((directBit & 0x0080) != 0x0000 && lockSwitch == 0x00) ret = true; break;
        }
        return ret;
    }

    /// <summary>
    /// Same single-bit rule as NTMapData.CheckDirect2; combined masks give false.
    /// </summary>
    public bool CheckDirect2( int dir )
    {
        bool ret = false;

        switch( dir )
        {
            case 0x0001: if( (directBit & 0x0001) != 0x0000 && lockSwitch == 0x00 ) ret = true; break;
            case 0x0002: if( (directBit & 0x0002) != 0x0000 && lockSwitch == 0x00 ) ret = true; break;
            case 0x0004: if( (directBit & 0x0004) != 0x0000 && lockSwitch == 0x00 ) ret = true; break;
            case 0x0008: if( (directBit & 0x0008) != 0x0000 && lockSwitch == 0x00 ) ret = true; break;
            case 0x0010: if( (directBit & 0x0010) != 0x0000 && lockSwitch == 0x00 ) ret = true; break;
            case 0x0020: if( (directBit & 0x0020) != 0x0000 && lockSwitch == 0x00 ) ret = true; break;
            case 0x0040: if( (directBit & 0x0040) != 0x0000 && lockSwitch == 0x00 ) ret = true; break;
            case 0x0080: if( (directBit & 0x0080) != 0x0000 && lockSwitch == 0x00 ) ret = true; break;
        }
        return ret;
    }
}

/// <summary>
/// Bundles a cell, its parent cell and parent direction, three cost values and an attribute flag
/// into one value type, so copies made by assignment are independent.
/// </summary>
public struct NTNode
{
    public NTPositionXZ currentPositionXZ;		// 位置情報 親の位置
    public NTPositionXZ parentPositionXZ;		// 親の位置（親の位置情報を探す為にしょうがなく取得している。
    public int parentDirection;	// 親の方向情報
    public int cost;			// コスト
    public int costToGoal;
    public int costFromStart;
    public int attribute;       // ＯＰＥＮでーたか　ＣＯＳＴかを判断する情報

    public NTNode(NTNode wk)
    {
        // Positions are copied through NTPositionXZ constructors, which replace any axis outside 0
        // to 49 with 0. For example, a parent stored as (-1, -1) becomes (0, 0).
        this.currentPositionXZ = new NTPositionXZ(wk.currentPositionXZ);
        this.parentPositionXZ = new NTPositionXZ(wk.parentPositionXZ);
        this.parentDirection = wk.parentDirection;
        this.cost = wk.cost;
        this.costToGoal = wk.costToGoal;
        this.costFromStart = wk.costFromStart;
        this.attribute = wk.attribute;
    }

    public NTNode(int cpx, int cpz, int ppx, int ppz, int ppd, int c, int cg, int cs, int a)
    {
        this.currentPositionXZ = new NTPositionXZ(cpx, cpz);
        this.parentPositionXZ = new NTPositionXZ(ppx, ppz);
        this.parentDirection = ppd;
        this.cost = c;
        this.costToGoal = cg;
        this.costFromStart = cs;
        this.attribute = a;
    }
}

// 座標情報
[Serializable]
public class NTPosition
{
    /// <summary>
    /// xz is the grid cell and vt is the world position; most setters derive vt.x and vt.z as xz
    /// times 3.
    /// </summary>
    public NTPositionXZ xz;
    public Vector3S vt;

    /// <summary>
    /// Rebuilds vt from the copied cell. y comes from Vector3.zero, not from dat, so NTPSet is the
    /// way to copy the height as well.
    /// </summary>
    public NTPosition( NTPosition dat )
    {
        vt = new Vector3S( Vector3.zero );
        xz = new NTPositionXZ( dat.xz );

        vt.x = xz.x * 3;
        vt.z = xz.z * 3;
    }

    /// <summary>
    /// Out-of-range x or z is replaced with 0 by NTPositionXZ before vt is computed. Example: (4,
    /// 60) gives xz (4, 0) and vt x 12, z 0.
    /// </summary>
    public NTPosition( int x, int z )
    {
        vt = new Vector3S( Vector3.zero );

        xz = new NTPositionXZ( x, z );

        vt.x = xz.x * 3;
        vt.z = xz.z * 3;
    }

    // 3単位Unity座標を入れるとだめ
    public NTPosition( Vector3 pos )
    {
        vt = new Vector3S( Vector3.zero );
        // Mathf.Round これは四捨五入
        xz = new NTPositionXZ( (int)( Mathf.Round(pos.x) / 3.0f ), (int)( Mathf.Round(pos.z) / 3.0f ) );

        // xz comes from rounding and then truncating after dividing by 3, while vt keeps the raw
        // input. Example: x 7.4 rounds to 7, and 7 / 3 = 2.33 truncates to 2, so xz.x is 2 but
        // vt.x stays 7.4, not 6.
        vt.x = pos.x;
        vt.y = pos.y;
        vt.z = pos.z;
    }

    /// <summary>
    /// Same conversion as the Vector3 constructor, except that XZSet resets both axes to 0 when
    /// either one is out of range. vt still takes the raw pos in that case.
    /// </summary>
    public void Vector3Set( Vector3 pos )
    {
        xz.XZSet( (int)( Mathf.Round(pos.x) / 3.0f ), (int)( Mathf.Round(pos.z) / 3.0f ) );
        vt.x = pos.x;
        vt.y = pos.y;
        vt.z = pos.z;
    }

    /// <summary>
    /// xz is a field of this class, so calling the mutating NTXZSet on it changes the stored cell
    /// in place. vt.y is left as it was.
    /// </summary>
    public void XZSet( NTPositionXZ wkxz )
    {
        xz.NTXZSet( wkxz );
        vt.x = xz.x * 3;
        vt.z = xz.z * 3;
    }
    public void XZSet2( int x, int z )
    {
        xz.XZSet( x, z );
        vt.x = xz.x * 3;
        vt.z = xz.z * 3;
    }
    /// <summary>
    /// Same as XZSet but also sets the height, giving a world point at the cell with the chosen y.
    /// </summary>
    public void XZYSet( NTPositionXZ wkxz, float y )
    {
        xz.NTXZSet( wkxz );
        vt.x = xz.x * 3;
        vt.y = y;
        vt.z = xz.z * 3;
    }
    /// <summary>
    /// Copies both parts from wk as they are, so a vt that was not a multiple of 3 stays that way;
    /// an invalid wk.xz becomes (0, 0) while vt still copies wk.vt.
    /// </summary>
    public void NTPSet( NTPosition wk )
    {
        xz.NTXZSet( wk.xz );
        vt.x = wk.vt.x;
        vt.y = wk.vt.y;
        vt.z = wk.vt.z;
    }
    /// <summary>
    /// Recomputes vt.x and vt.z after xz has been changed directly, such as through Clear or field
    /// writes; vt.y is kept.
    /// </summary>
    public void VTSet()
    {
        vt.x = xz.x * 3;
        vt.z = xz.z * 3;
    }

    public void YSet( float y )
    {
        vt.y = y;
    }

    public Vector3 GetPositionV()
    {
        return vt.V3;
    }

    public int GetPositionX()
    {
        return xz.x;
    }

    public int GetPositionZ()
    {
        return xz.z;
    }

    /// <summary>
    /// Assigns the fields directly rather than through XZSet; 0 is in range, so no clamping is
    /// needed.
    /// </summary>
    public void Clear()
    {
        xz.x = 0;
        xz.z = 0;
        vt.x = 0;
        vt.y = 0;
        vt.z = 0;
    }
}

/// <summary>
/// Grid coordinates on a 50 by 50 board, valid from 0 to 49 on each axis. Invalid input never
/// raises an error; it becomes 0 instead.
/// </summary>
[Serializable]
public struct NTPositionXZ
{
    public int x;
    public int z;

    public NTPositionXZ(NTPositionXZ nxz)
    {
        // Each axis is checked on its own, so (3, 70) becomes (3, 0). The setters below instead
        // zero both axes when either one is bad.
        x = (nxz.x >= 0 && nxz.x < 50) ? nxz.x : 0;
        z = (nxz.z >= 0 && nxz.z < 50) ? nxz.z : 0;
    }

    public NTPositionXZ(int ix, int iz)
    {
        x = (ix >= 0 && ix < 50) ? ix : 0;
        z = (iz >= 0 && iz < 50) ? iz : 0;
    }

    /// <summary>
    /// Flattens the cell with z as the fast axis, giving 0 to 2499. Example: (2, 3) gives 2*50+3 =
    /// 103. Add and Sub step through this same order.
    /// </summary>
    public int XZ2No()
    {
        return x * 50 + z;
    }

    public float XZ2UnityX()
    {
        return x * 3;
    }

    public float XZ2UnityZ()
    {
        return z * 3;
    }

    /// <summary>
    /// Returns false and moves the cell to (0, 0) when either axis is out of range; the caller must
    /// check the result to tell this apart from a real (0, 0).
    /// </summary>
    public bool XZSet(int ix, int iz)
    {
        // 全域であるかをチェック
        if (ix >= 0 && ix < 50 && iz >= 0 && iz < 50)
        {
            x = ix;
            z = iz;
            return true;
        }
        x = z = 0;
        return false;
    }

    public bool NTXZSet(NTPositionXZ nxz)
    {
        // 全域であるかをチェック
        if (nxz.x >= 0 && nxz.x < 50 && nxz.z >= 0 && nxz.z < 50)
        {
            x = nxz.x;
            z = nxz.z;
            return true;
        }
        x = z = 0;
        return false;
    }

    /// <summary>
    /// Rounds to the nearest whole unit, then truncates after dividing by 3. Example: x 4.4 rounds
    /// to 4, and 4 / 3 = 1.33 truncates to 1. A negative input such as -2 gives -0.67, which
    /// truncates to 0 and so passes the range check.
    /// </summary>
    public bool Unity2XZSet(Vector3 xz)
    {
        // Mathf.Round これは四捨五入
        x = (int)(Mathf.Round(xz.x) / 3.0f);
        z = (int)(Mathf.Round(xz.z) / 3.0f);

        if (x >= 0 && x < 50 && z >= 0 && z < 50)
        {
            return true;
        }
        x = z = 0;
        return false;
    }

    /// <summary>
    /// Shifts by half a cell (1.5) before the same conversion. Example: x 4.4 becomes 5.9, rounds
    /// to 6, and 6 / 3 gives 2, where Unity2XZSet gives 1.
    /// </summary>
    public bool Point2XZSet(Vector3 xz)
    {
        x = (int)(Mathf.Round(xz.x + 1.5f) / 3.0f);
        z = (int)(Mathf.Round(xz.z + 1.5f) / 3.0f);

        if (x >= 0 && x < 50 && z >= 0 && z < 50)
        {
            return true;
        }
        x = z = 0;
        return false;
    }

    // 位置情報が隣接しているかをチェックする
    public bool CheckPosition(NTPositionXZ xz)
    {
        // True only for the four side neighbours; the same cell and diagonal cells return false.
        if (z + 1 == xz.z && x == xz.x)
        {
            return true;
        }
        if (z - 1 == xz.z && x == xz.x)
        {
            return true;
        }
        if (z == xz.z && x + 1 == xz.x)
        {
            return true;
        }
        if (z == xz.z && x - 1 == xz.x)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// sw picks the comparison: 1 &lt;, 2 &lt;=, 3 ==, 4 &gt;=, 5 &gt;, 6 !=, and it applies to
    /// both axes together. Any other sw returns false.
    /// </summary>
    public bool CompXZ(NTPositionXZ xz, int sw)
    {
        bool ret = false;
        switch (sw)
        {
            case 1: if (x < xz.x && z < xz.z) ret = true; break;
            case 2: if (x <= xz.x && z <= xz.z) ret = true; break;
            case 3: if (x == xz.x && z == xz.z) ret = true; break;
            case 4: if (x >= xz.x && z >= xz.z) ret = true; break;
            case 5: if (x > xz.x && z > xz.z) ret = true; break;
            // Case 6 needs both axes to differ, so (1, 2) against (1, 3) is false even though the
            // cells are not equal.
            case 6: if (x != xz.x && z != xz.z) ret = true; break;
        }
        return ret;
    }

    public bool CompX(NTPositionXZ xz, int sw)
    {
        bool ret = false;
        switch (sw)
        {
            case 1: if (x < xz.x) ret = true; break;
            case 2: if (x <= xz.x) ret = true; break;
            case 3: if (x == xz.x) ret = true; break;
            case 4: if (x >= xz.x) ret = true; break;
            case 5: if (x > xz.x) ret = true; break;
            case 6: if (x != xz.x) ret = true; break;
        }
        return ret;
    }

    public bool CompZ(NTPositionXZ xz, int sw)
    {
        bool ret = false;
        switch (sw)
        {
            case 1: if (z < xz.z) ret = true; break;
            case 2: if (z <= xz.z) ret = true; break;
            case 3: if (z == xz.z) ret = true; break;
            case 4: if (z >= xz.z) ret = true; break;
            case 5: if (z > xz.z) ret = true; break;
            case 6: if (z != xz.z) ret = true; break;
        }
        return ret;
    }

    /// <summary>
    /// Inclusive box test from st to ed. If st is larger than ed on an axis, the result is always
    /// false; ReplaceMin can order the two corners first.
    /// </summary>
    public bool CompArea1(NTPositionXZ st, NTPositionXZ ed)
    {
        if (x < st.x || x > ed.x || z < st.z || z > ed.z)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Strict interior test: cells on the border of the st to ed box return false, so a box 2 cells
    /// wide or less contains no cell.
    /// </summary>
    public bool CompArea2(NTPositionXZ st, NTPositionXZ ed)
    {
        if (x <= st.x || x >= ed.x || z <= st.z || z >= ed.z)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds ad to the flattened index, carrying at most once into x, so it matches XZ2No() + ad for
    /// ad from 0 to 50. Example: (3, 45) + 10 gives (4, 5), from index 195 to 205. If the carry
    /// would push x to 50, nothing changes and the result is false.
    /// </summary>
    public bool Add(int ad)
    {
        int tx = x;
        int tz = z;
        bool ret = true;

        tz += ad;
        if (tz >= 50)
        {
            tz -= 50;
            tx++;
            if (tx >= 50)
            {
                ret = false;
            }
        }
        if (ret != false)
        {
            x = tx;
            z = tz;
        }
        return ret;
    }

    /// <summary>
    /// Mirror of Add with one borrow. Example: (4, 5) - 10 gives (3, 45). Borrowing below x 0
    /// leaves the cell unchanged and returns false.
    /// </summary>
    public bool Sub(int ad)
    {
        int tx = x;
        int tz = z;
        bool ret = true;
        tz -= ad;
        if (tz < 0)
        {
            tz += 50;
            tx--;
            if (tx < 0)
            {
                ret = false;
            }
        }
        if (ret != false)
        {
            x = tx;
            z = tz;
        }
        return ret;
    }

    /// <summary>
    /// Only the upper limit 49 is checked; the move is all or nothing.
    /// </summary>
    public bool AddX(int ad)
    {
        if (x + ad <= 49)
        {
            x += ad;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool AddZ(int ad)
    {
        if (z + ad <= 49)
        {
            z += ad;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Saturating form: (47) + 5 gives 49 instead of failing.
    /// </summary>
    public void AddX2(int ad)
    {
        x = (x + ad >= 49) ? 49 : x + ad;
    }

    public void AddZ2(int ad)
    {
        z = (z + ad >= 49) ? 49 : z + ad;
    }


    /// <summary>
    /// Both axes move by ad, or neither does when either would pass 49.
    /// </summary>
    public bool AddXZ(int ad)
    {
        if (x + ad <= 49 && z + ad <= 49)
        {
            x += ad;
            z += ad;
            return true;
        }
        return false;
    }

    public bool SubX(int sb)
    {
        if (x - sb >= 0)
        {
            x -= sb;
            return true;
        }
        return false;
    }
    public bool SubZ(int sb)
    {
        if (z - sb >= 0)
        {
            z -= sb;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Saturating form that stops at 0: 3 - 5 gives 0.
    /// </summary>
    public void SubX2(int sb)
    {
        x = (x - sb > 0) ? x - sb : 0;
    }
    public void SubZ2(int sb)
    {
        z = (z - sb > 0) ? z - sb : 0;
    }

    public bool SubXZ(int sb)
    {
        if (x - sb >= 0 && z - sb >= 0)
        {
            x -= sb;
            z -= sb;
            return true;
        }
        return false;
    }

    // 必ず引数が大きくなる工場
    public void ReplaceMin(ref NTPositionXZ dat)
    {
        // Swaps axis by axis so that this ends with the smaller x and z and dat with the larger.
        // Example: this (5, 1) and dat (2, 4) become this (2, 1) and dat (5, 4). wk keeps the old
        // values while they are being swapped.
        NTPositionXZ wk = new NTPositionXZ(x, z);

        if (x > dat.x)
        {
            x = dat.x;
            dat.x = wk.x;
        }
        if (z > dat.z)
        {
            z = dat.z;
            dat.z = wk.z;
        }
    }

    /// <summary>
    /// Gives the direction index 0 to 3 of the step from xz to this when the matching bit of dirBit
    /// is set, -1 when the cells are not side neighbours or that side is closed, and 10000 for the
    /// same cell. Example: this (2, 4), xz (2, 3), dirBit 0x0001 returns 0. The index fits
    /// OnDirect0001, so 1 &lt;&lt; result gives the mask.
    /// </summary>
    public int XZDirCheck(NTPositionXZ xz, int dirBit)
    {
        int ret = -1;
        if (x == xz.x && z == (xz.z + 1))
        {
            if ((dirBit & 0x0001) > 0x0000)
            {
                ret = 0x0000;
            }
        }
        else if (x == (xz.x + 1) && z == xz.z)
        {
            if ((dirBit & 0x0002) > 0x0000)
            {
                ret = 0x0001;
            }
        }
        else if (x == xz.x && z == (xz.z - 1))
        {
            if ((dirBit & 0x0004) > 0x0000)
            {
                ret = 0x0002;
            }
        }
        else if (x == (xz.x - 1) && z == xz.z)
        {
            if ((dirBit & 0x0008) > 0x0000)
            {
                ret = 0x0003;
            }
        }
        else if (x == xz.x && z == xz.z)
        {
            ret = 10000; // 空
        }

        return ret;
    }

    /// <summary>
    /// Here the step goes from this to xz, and sw is a single-bit mask naming the side: 0x0001
    /// means xz is at z+1, and 0x0002 means it is at x+1.
    /// </summary>
    public bool XZDirCheck2(NTPositionXZ xz, int sw)
    {
        bool ret = false;

        switch (sw)
        {
            case 0x0001: if (x == xz.x && z + 1 == xz.z) { ret = true; } break;
            case 0x0002: if ((x + 1) == xz.x && z == xz.z) { ret = true; } break;
            case 0x0004: if (x == xz.x && (z - 1) == xz.z) { ret = true; } break;
            case 0x0008: if ((x - 1) == xz.x && z == xz.z) { ret = true; } break;

            // Any other sw, including 0 or a combined mask, accepts xz on any of the four sides.
            default:
                {
                    ret = false;
                    if (x == xz.x && z + 1 == xz.z) { ret = true; }
                    else if (x == xz.x && z - 1 == xz.z) { ret = true; }
                    else if (x + 1 == xz.x && z == xz.z) { ret = true; }
                    else if (x - 1 == xz.x && z == xz.z) { ret = true; }
                }
                break;
        }
        return ret;
    }
}
