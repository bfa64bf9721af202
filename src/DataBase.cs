/// <summary>
/// Codes shared by the data tables. NTDamage (trap damage) stores them as ints; ParamControl
/// takes a DamageMode of 1 (vary) as a fixed amount and any other as a percentage of max HP.
/// </summary>
public static class DataBase
{
    public enum DamageType
    {
        hit = 1,
    }

    public enum DamageMode
    {
        vary = 1,
        percent = 2,
    }
}
