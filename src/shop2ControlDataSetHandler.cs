/// <summary>
/// Contract with a single parameterless SetData method.
/// </summary>
public interface shop2ControlDataSetHandler
{
    void SetData();
}
