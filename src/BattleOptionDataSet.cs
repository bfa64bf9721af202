using System;

/// <summary>
/// Battle play options, set from the options screen (OptionBattleControl).
/// </summary>
[Serializable]
public class BattleOptionDataSet : IOptionDataSetBase
{
    public bool clickWait;
    /// <summary>
    /// Seconds, shown as "0.50Seconds".
    /// </summary>
    public float batttleSpeed;
    /// <summary>
    /// Indexes of the toggles in their groups.
    /// </summary>
    public int cutIn;
    public int effectLevel;
    public int autoSkill;
    public bool voice;

    public BattleOptionDataSet()
    {
        this.ResetValue();
    }

    public void ResetValue()
    {
        clickWait = false;
        batttleSpeed = 0.5f;
        cutIn = 0;
        effectLevel = 0;
        autoSkill = 0;
        voice = true;
    }
}
