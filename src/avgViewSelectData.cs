/// <summary>
/// One choice of a cut: the button text and the label play jumps to when it is chosen. Only
/// enabled choices are shown.
/// </summary>
[System.Serializable]
public class avgViewSelectData
{
    public int id;
    public string text;
    public string jumplabel;
    public bool enable;

    public avgViewSelectData()
    {
        id = 0;
        text = string.Empty;
        jumplabel = string.Empty;
        enable = false;
    }
}
