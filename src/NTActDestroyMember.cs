/// <summary>
/// Serializable fields for a destroy action. NTActDestroy supplies their defaults and the start and
/// end control.
/// </summary>
[System.Serializable]
public class NTActDestroyMember
{
    public int actionIndex;

    public int actionOffset;

    public int actionType;

    public bool playerAnimFlg;

    public NTPosition actionPosition;

    public bool actionActive;

    public int breakType;

    public int itemNo;

    public int itemUsage;

    public bool endFlg;

    public int initType;
}
