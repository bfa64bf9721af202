/// <summary>
/// Plain serializable fields for a map action change. Their defaults and setters live in
/// NTActChange.
/// </summary>
[System.Serializable]
public class NTActChangeMember
{
    public int mapNo;

    public int mapActionIndex;

    public int mapActionType;

    public bool activeFlg;

    public bool lockFlg;

    public int lockDir;

    public NTPosition targetPosition;

    public int actionDir;

    public NTDamage damage;
}
