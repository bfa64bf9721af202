/*
 * Labels a value with a class name and colour, chosen by comparing the value with a list of
 * thresholds, by overriding drawValue from valueControl.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace CoreSystem
{
    /// <summary>
    /// この値のクラス分け表示
    /// </summary>
    [AddComponentMenu("Core/valueClassControl")]
    [DisallowMultipleComponent]
    public class valueClassControl : valueControl
    {
        //---
        // クラス名
        //---
        [SerializeField]
        private List<string> m_ClassName;

        //---
        // クラスグループ
        //---
        [SerializeField]
        private List<int> m_ClassNum;

        //---
        // クラスカラー
        //---
        [SerializeField]
        private List<Color> m_ClassColor;

        /// <summary>
        /// 値設定
        /// </summary>
        public override void drawValue()
        {
            double spval = m_value1;
            // A maximum of 0 turns off the upper clamp.
            if (m_max1 < spval && m_max1 != 0) spval = m_max1;
            if (m_min1 > spval) spval = m_min1;

            double spval2 = m_value2;
            if (m_max2 < spval2 && m_max2 != 0) spval2 = m_max2;
            if (m_min2 > spval2) spval2 = m_min2;

            if (m_TextTarget != null)
            {
                Color cl = Color.white;
                string st = string.Empty;

                // Every entry whose threshold in m_ClassNum exceeds the value overwrites the
                // result, so the last such entry in list order wins. With thresholds 10, 20, 30
                // and value 15, entries 1 and 2 match and entry 2 is shown. With no match the text
                // is empty and white.
                for (int i = 0; i < m_ClassName.Count; i++)
                {
                    if (spval < m_ClassNum[i])
                    {
                        if (i < m_ClassName.Count)
                        {
                            st = m_ClassName[i];
                        }

                        if (i < m_ClassColor.Count)
                        {
                            cl = m_ClassColor[i];
                        }
                    }
                }

                m_TextTarget.text = st;
                m_TextTarget.color = cl;
            }
        }
    }
}
