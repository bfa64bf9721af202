/// <summary>
/// Contract for drawing an untyped data object and showing or hiding it.
/// </summary>
public interface IDrawShowHideHandler 
{
    void DataDraw(object d);
    void Show();
    void Hide();
}
