namespace AvgSystem
{
    /// <summary>
    /// Runs the script hooks of scenario cuts (avgViewCallbackEventData.func) and of the scenario
    /// index (avgDataControlIndexer.execInvoke) by name: a hook is a public method of this class,
    /// found by coreEventClassBase. An empty name runs nothing and gives 0.
    /// </summary>
    public class AvgEventUser : coreEventClassBase
    {
    }
}
