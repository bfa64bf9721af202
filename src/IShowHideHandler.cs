/// <summary>
/// Minimal contract for objects that can be shown and hidden.
/// </summary>
public interface IShowHideHandler
{
    void Show();
    void Hide();
}
