// Stand-in for UnityEngine.UI's ToggleGroup (engine stand-in, not the real engine).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        // Toggles register while enabled (not saved with the group; a copy of the group may
        // list toggles that still belong to the original, so membership is checked on use).
        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        private Toggle[] Members()
        {
            return m_Toggles.Where(t => t != null && t.group == this).ToArray();
        }

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Members())
            {
                if (t != toggle)
                {
                    t.isOn = false;
                }
            }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        public bool AnyTogglesOn()
        {
            return Members().Any(t => t.isOn);
        }

        public void SetAllTogglesOff()
        {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle t in Members())
            {
                t.isOn = false;
            }
            m_AllowSwitchOff = old;
        }
    }
}
