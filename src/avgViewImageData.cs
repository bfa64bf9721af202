using System.Collections.Generic;

/// <summary>
/// One image of a cut (background layer, character, sub image, 3D background) or the camera
/// placement. id is the slot the image goes to; image is the picture's path for binaryLoad (an
/// empty path shows no picture); transform and color are where and how it stands when the cut
/// starts, and moveData the moves that follow. bill turns the image to face the camera.
/// </summary>
[System.Serializable]
public class avgViewImageData
{
    public int id;
    public string image;
    public TransformSerializer transform;
    public bool enable;
    public bool bill;
    public ColorSerializer color;
    public List<avgViewImageMoveData> moveData;

    public avgViewImageData()
    {
        id = 0;
        image = string.Empty;
        transform = new TransformSerializer();
        enable = false;
        bill = false;
        color = new ColorSerializer();
        moveData = new List<avgViewImageMoveData>();
    }
}
