// Stand-in for UnityEngine's CanvasGroup (engine stand-in, not the real engine).
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        // Like Unity: enabled groups on go and above, up to one that ignores its parents,
        // must all allow interaction.
        internal static bool AllowsInteraction(GameObject go)
        {
            return Allows(go, g => g.interactable);
        }

        // Likewise for being hit by the pointer.
        internal static bool AllowsRaycasts(GameObject go)
        {
            return Allows(go, g => g.blocksRaycasts);
        }

        private static bool Allows(GameObject go, System.Func<CanvasGroup, bool> flag)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled)
                    {
                        continue;
                    }
                    if (!flag(g))
                    {
                        return false;
                    }
                    if (g.ignoreParentGroups)
                    {
                        stop = true;
                    }
                }
                if (stop)
                {
                    break;
                }
            }
            return true;
        }
    }
}
