/// <summary>
/// How one step of an AVG image move (avgViewImageMoveData) plays. Move tweens the image to the
/// step's transform and colour over moveTime. HideUp and HideDown do not move: HideUp keeps the
/// image hidden for moveTime and then shows it, HideDown shows it for moveTime and then hides it.
/// </summary>
public enum moveType
{
    Move,
    HideUp,
    HideDown,
}
