/// <summary>
/// Serializable door fields covering position, direction and switch values, the lock state and its
/// initial copy, linked item and map indices, process switches and the end flag. NTActDoor sets the
/// defaults.
/// </summary>
[System.Serializable]
public class NTActDoorMember
{
    public bool playerAnimFlg;

    public NTPosition actionPosition;

    public bool actionActive;

    public bool doorAnimFlg;

    public bool keyFlg;

    public int actionDir;

    public int switchDir;

    public bool lockFlg;

    public bool lockFlgInit;

    public int switchType;

    public int doorState;

    public int itemNo;

    public int itemUsage;

    public int mapNo;

    public int mapActionIndex;

    public int procSwitch;

    public int procSwitch2;

    public bool hideFlg;

    public bool endFlg;

    public int initType;
}
