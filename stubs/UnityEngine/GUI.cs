// Stand-in for UnityEngine's immediate-mode GUI (engine stand-in, not the real engine): nothing is drawn.
namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
        }
    }
}
