// Stand-in for UnityEngine's RectTransformUtility (engine stand-in, not the real engine).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // Screen-space overlay (no camera): a screen point is a world point on the canvas, so the
        // local point is the rect's inverse transform of it.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
