/// <summary>
/// One step of an image or camera move in a cut. The steps of a list play one after another:
/// each waits moveDelay seconds, then goes to transform and color over moveTime seconds (see
/// moveType for the two steps that only hide or show). moveLoop on the first step repeats the
/// whole list; moveNext lets the move go on playing after the player advances to the next cut.
/// </summary>
[System.Serializable]
public class avgViewImageMoveData
{
    public TransformSerializer transform;
    public ColorSerializer color;
    public moveType moveMode;
    public float moveTime;
    public float moveDelay;
    public bool moveLoop;
    public bool moveNext;

    public avgViewImageMoveData()
    {
        transform = new TransformSerializer();
        color = new ColorSerializer();
        moveMode = moveType.Move;
        moveTime = 0.0f;
        moveDelay = 0.0f;
        moveLoop = false;
        moveNext = false;
    }
}
