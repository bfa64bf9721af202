// Stand-in for UnityEngine's Canvas (engine stand-in, not the real engine).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool pixelPerfect { get; set; }

        // False when a disabled canvas on go or above hides it: nothing there can be hit.
        internal static bool Shows(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (Canvas c in t.GetComponents<Canvas>())
                {
                    if (!c.enabled)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
