/*
 * Shows a value both as a filled Image and as formatted text by overriding drawValue from
 * valueControl.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using DG.Tweening;

namespace CoreSystem
{
    /// <summary>
    /// この値のバー表示
    /// </summary>
    [AddComponentMenu("Core/valueBarControl")]
    [DisallowMultipleComponent]
    public class valueBarControl : valueControl
    {
        [SerializeField]
        protected Image m_ImageTarget1;       // 値のバー表示部
        public Image ImageTarget1
        {
            get { return m_ImageTarget1; }
        }

        [SerializeField]
        private string m_fix;

        /// <summary>
        /// Composite format string for the text; drawValue fills {0} with the shown value and {1}
        /// with the maximum.
        /// </summary>
        public string fix
        {
            get
            {
                return m_fix;
            }

            set
            {
                m_fix = value;
            }
        }

        public override void drawValue()
        {
            // The shown value is m_value1 minus aniCount, clamped to the range m_min1 to m_max1.
            double spval = m_value1 - aniCount;
            if (m_max1 < spval) spval = m_max1;
            if (m_min1 > spval) spval = m_min1;

            if (m_TextTarget != null)
            {
                // Both numbers are floored: a value of 75.6 with max 100 and m_fix {0}/{1} shows
                // 75/100.
                m_TextTarget.text = string.Format(m_fix, Math.Floor(spval), Math.Floor(m_max1));
            }

            if (m_ImageTarget1 != null)
            {
                // The fill is the clamped value over the maximum, so 75.6 of 100 fills 0.756 of
                // the image.
                m_ImageTarget1.fillAmount = (float)(spval / m_max1);
            }
        }
    }
}
