/*
 * Extends a Toggle component and adds static helpers that read and set the selection of a
 * ToggleGroup by name, by position, by a number in the name, or by a bool. Positions follow the
 * order in which GetComponentsInChildren returns the group's child Toggles. GetToggle with no name
 * and SetToggleGroup with an int form a matching read and write pair, as do GetToggleGroupBool and
 * the bool SetToggleGroup. Most setters first turn the whole group off and then switch on one
 * toggle, so a failed lookup leaves nothing selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace CoreSystem
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Toggle))]
    [AddComponentMenu("Core/coreToggleExpander")]
    /// <summary>
    /// UI toggle#
    /// </summary>
    public class coreToggleExpander : coreExpanderBase<Toggle>
    {
        /// <summary>
        /// IsToggle
        /// </summary>
        public bool IsToggle
        {
            get
            {
                // True when the wrapped Toggle belongs to no ToggleGroup and so acts as a plain
                // on/off switch.
                return m_ButtonTarget.group == null;
            }
        }

        /// <summary>
        /// isOn
        /// </summary>
        public bool isOn
        {
            get { return m_ButtonTarget.isOn; }
            set { m_ButtonTarget.isOn = value; }
        }

        // Update is called once per frame
        private void Update()
        {
            // Inside a group, enabledEvent is kept as the inverse of isOn, so the selected toggle
            // has it false and the others have it true. It is written only when it differs.
            if (!IsToggle)
            {
                if (enabledEvent != (!m_ButtonTarget.isOn))
                {
                    enabledEvent = !m_ButtonTarget.isOn;
                }
            }
        }

        /// <summary>
        /// toggleGroupからtoggleを取得する*
        /// </summary>
        /// <param name="tg">ToggleGroup</param>
        /// <param name="nm">名前</param>
        /// <returns>Toggle</returns>
        public static Toggle GetToggle(ToggleGroup tg, string nm)
        {
            // Returns the first child Toggle whose GameObject name is nm, or null when tg is null
            // or nothing matches.
            if (tg == null)
			{
                return null;
			}

            return tg.GetComponentsInChildren<Toggle>().FirstOrDefault(a => a.gameObject.name == nm);
        }

        /// <summary>
        /// ToggleGroupを設定する*
        /// </summary>
        /// <param name="tg">ToggleGroup</param>
        /// <param name="nm">名前</param>
        public static void SetToggleGroup(ToggleGroup tg, string nm)
        {
            if (tg == null)
            {
                return;
            }

            // Unlike the other setters, this one does not call SetAllTogglesOff first. It sets
            // each toggle on or off by comparing its name with nm, so with no match all end up
            // off.
            foreach (Toggle tgs in tg.GetComponentsInChildren<Toggle>())
            {
                if (tgs.gameObject.name == nm)
                {
                    tgs.isOn = true;
                }
                else
                {
                    tgs.isOn = false;
                }
            }

            return;
        }

        /// <summary>
        /// ToggleGroup数値取得（bool）
        /// </summary>
        /// <param name="tg">ToggleGroup</param>
        /// <returns></returns>
        public static bool GetToggleGroupBool(ToggleGroup tg)
        {
            if (tg == null)
            {
                return false;
            }

            // The second child Toggle stands for true. This matches SetToggleGroup(tg, bool),
            // which selects index 1 for true and 0 for false.
            Toggle[] ts = tg.GetComponentsInChildren<Toggle>();

            if (ts[1].isOn)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ToggleGroupを設定する*
        /// </summary>
        /// <param name="tf">toggleGroups</param>
        /// <param name="ts">ToggleGroup</param>
        /// <param name="nm">名前</param>
        public static void SetToggleGroup(Transform tf, string ts, string nm)
        {
            // ts is a child path under tf, and the object found there must carry a ToggleGroup.
            // After turning all toggles off, it switches on only the first toggle named nm.
            if (tf == null || ts == string.Empty) return;

            Transform o = tf.Find(ts);
            if (o == null) return;
            o.GetComponent<ToggleGroup>().SetAllTogglesOff();

            foreach (Toggle tgs in o.GetComponentsInChildren<Toggle>())
            {
                if (tgs.gameObject.name == nm)
                {
                    tgs.isOn = true;
                    return;
                }
            }
        }
		
		/// <summary>
        /// toggleGroupから数値を取得する*
        /// </summary>
        /// <param name="tg">ToggleGroup</param>
        /// <returns>数値（ただし0からスタート）</returns>
        public static int GetToggle(ToggleGroup tg)
        {
            if (tg == null)
            {
                return -1;
            }

            // Returns the position of the first toggle that is on, counting from 0 in
            // GetComponentsInChildren order, or -1 when none is on or tg is null.
            Toggle[] ts = tg.GetComponentsInChildren<Toggle>();
            for (int i = 0; i < ts.Length;i++)
            {
                if (ts[i].isOn)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// ToggleGroupを数値で設定する*
        /// </summary>
        /// <param name="tg">ToggleGroup</param>
        /// <param name="nm">数値</param>
        public static void SetToggleGroup(ToggleGroup tg, int nm)
        {
            if (tg == null)
            {
                return;
            }
            tg.SetAllTogglesOff();
            
            Toggle[] tgs = tg.GetComponentsInChildren<Toggle>();
            if (tgs.Length == 0) return;
            // A negative index, such as -1 from GetToggle, leaves the group with no selection.
            if (nm < 0 || nm >= tgs.Length) return;

            tgs[nm].isOn = true;
        }

        /// <summary>
        /// ToggleGroupを数値で設定する*
        /// </summary>
        /// <param name="tg">ToggleGroup</param>
        /// <param name="nm">数値</param>
        public static void SetToggleGroup2(ToggleGroup tg, int nm)
        {
            if (tg == null)
            {
                return;
            }
            tg.SetAllTogglesOff();

            foreach (Toggle a in tg.GetComponentsInChildren<Toggle>())
            {
                // Toggle names take the form prefix_number: Toggle_3 splits into Toggle and 3 and
                // is selected when nm is 3. Only the second underscore-separated part is read.
                string[] no = a.name.Split('_');
                if (nm == int.Parse(no[1]))
                {
                    a.isOn = true;
                    return;
                }
            }

            return;
        }

        /// <summary>
        /// ToggleGroupをbool値で設定する*
        /// </summary>
        /// <param name="tg">ToggleGroup</param>
        /// <param name="nm">bool値</param>
        public static void SetToggleGroup(ToggleGroup tg, bool nm)
        {
            if (tg == null)
            {
                return;
            }
            tg.SetAllTogglesOff();

            int na = nm ? 1 : 0;
            // Inactive toggles are counted here, while the other position-based helpers count only
            // active ones.
            Toggle[] tgs = tg.GetComponentsInChildren<Toggle>(true);
            if (tgs.Length == 0) return;
            if (na >= tgs.Length) return;

            tgs[na].isOn = true;
        }

        /// <summary>
        /// ToggleGroupを文字配列を数値で設定する
        /// </summary>
        /// <param name="tg">ToggleGroup</param>
        /// <param name="nm">数値</param>
        /// <param name="str">文字配列</param>
        public static void SetToggleGroup(ToggleGroup tg, int nm, string[] str)
        {
            if (tg == null)
            {
                return;
            }
            tg.SetAllTogglesOff();

            foreach (Toggle a in tg.GetComponentsInChildren<Toggle>())
            {
                // nm indexes str to pick the name of the toggle to select, so str[2] names the
                // toggle for nm 2.
                if (a.gameObject.name == str[nm])
                {
                    a.isOn = true;
                    return;
                }
            }

            return;
        }

        /// <summary>
        /// ToggleGroupをbool値で設定する
        /// </summary>
        /// <param name="tg">ToggleGroup</param>
        /// <param name="nm">bool値</param>
        /// <param name="str">文字配列</param>
        public static void SetToggleGroup(ToggleGroup tg, bool nm, string[] str)
        {
            if (tg == null)
            {
                return;
            }
            tg.SetAllTogglesOff();

            // false selects the toggle named str[0], true the one named str[1].
            int nb = nm ? 1 : 0;

            foreach (Toggle a in tg.GetComponentsInChildren<Toggle>())
            {
                if (a.gameObject.name == str[nb])
                {
                    a.isOn = true;
                    return;
                }
            }

            return;
        }
    }
}
