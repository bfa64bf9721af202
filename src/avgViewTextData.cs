/// <summary>
/// The message window of a cut: speaker name and text with their size, colours and typing speed
/// (a textspeed above 1 adds textspeed - 1 seconds per typed chunk, 0 shows the text at once),
/// and the face, fixed and window pictures with their on/off flags.
/// </summary>
[System.Serializable]
public class avgViewTextData
{
    public string name;
    public string text;
    public int textsize;
    public float textspeed;
    public ColorSerializer textcolor;
    public ColorSerializer namecolor;
    public string faceimage;
    public string fiximage;
    public string windowimage;
    public bool faceimage_enable;
    public bool fiximage_enable;
    public bool windowimage_enable;

    public avgViewTextData()
    {
        name = string.Empty;
        text = string.Empty;
        textsize = 24;
        textspeed = 1.0f;
        textcolor = new ColorSerializer();
        namecolor = new ColorSerializer();
        faceimage = string.Empty;
        fiximage = string.Empty;
        windowimage = string.Empty;
        faceimage_enable = false;
        fiximage_enable = false;
        windowimage_enable = false;
    }
}
