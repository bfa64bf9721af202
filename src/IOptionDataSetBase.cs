/// <summary>
/// Internal contract for option data sets that can reset their value.
/// </summary>
interface IOptionDataSetBase
{
    void ResetValue();
}
