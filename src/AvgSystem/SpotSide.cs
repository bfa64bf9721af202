/*
 * Two-value side choice, Left or Right, for the dialogue system.
 */
namespace AvgSystem
{
    public enum SpotSide
    {
        Left,
        Right,
    }

}
