/// <summary>
/// Contract with separate parameterless setup steps: Init and InitEvent.
/// </summary>
public interface IExtraHandler {
    void Init();
    void InitEvent();
}
