using System.Collections.Generic;

/// <summary>
/// A script hook of a cut: func is the AvgEventUser function run before the cut (Pre), on a choice
/// (Select) and when the cut is left (Post), with option as its arguments. A Pre result indexes
/// label to pick the jump label. A testMode of 0 or more forces the result instead of calling
/// the function; -1 calls it.
/// </summary>
[System.Serializable]
public class avgViewCallbackEventData
{
    public string func;
    public List<string> option;
    public List<string> label;
    public int returnType;
    public int testMode;

    public avgViewCallbackEventData()
    {
        func = string.Empty;
        option = new List<string>();
        label = new List<string>();
        returnType = 0;
        testMode = -1;
    }
}
