/// <summary>
/// Panel easing that slides, zooms or turns targetObject0 between its shown and hidden poses, with
/// the movement of PanelEasingBase unchanged.
/// </summary>
public class PanelEasingMove : PanelEasingBase
{
}
