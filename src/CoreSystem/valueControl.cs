/*
 * Shows numbers on Unity UI elements. valueControl keeps two value, max and min triples; every
 * Set, Set2 and Check overload stores values and then calls the virtual drawValue, which each
 * subclass overrides to render them as formatted text, an arrow display or image fills.
 * SetAnimeted stores the new value at once but runs a coroutine that shrinks aniCount from the
 * difference to zero, and the subclasses that subtract aniCount from value1 show the number
 * sliding from the old value to the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

using Conditions;

namespace CoreSystem
{
	public class valueControl : MonoBehaviour
	{
		//executable
		public bool plusOne;

		//--Value Parameter--
		[SerializeField]
		protected Text m_TextTarget;
		public Text TextTarget{ get{ return m_TextTarget; } set{ m_TextTarget = value; } }

		[SerializeField]
		protected bool m_zeroNone;
		/// <summary>
		/// Setting zeroNone redraws at once; valueSetControl blanks its text when both shown values
		/// are zero and this is on.
		/// </summary>
		public bool zeroNone{ get{ return m_zeroNone; } set{ m_zeroNone = value; drawValue(); } }

		//--Max,Low--
		[SerializeField]
		protected double m_value1;
		[SerializeField]
		protected double m_max1;
		[SerializeField]
		protected double m_min1;
		/// <summary>
		/// Each property setter redraws; the Set and Check methods write the backing fields and
		/// redraw once after all writes.
		/// </summary>
		public double value1{ get{ return m_value1; } set{ m_value1 = value; drawValue(); } }
		public double max1{ get{ return m_max1; } set{ m_max1 = value; drawValue(); } }
		public double min1{ get{ return m_min1; } set{ m_min1 = value; drawValue(); } }

		//--blow--
		[SerializeField]
		protected double m_value2;
		[SerializeField]
		protected double m_max2;
		[SerializeField]
		protected double m_min2;
		public double value2{ get{ return m_value2; } set{ m_value2 = value; drawValue(); } }
		public double max2{ get{ return m_max2; } set{ m_max2 = value; drawValue(); } }
		public double min2{ get{ return m_min2; } set{ m_min2 = value; drawValue(); } }

		//--animated params--
		protected double aniCount;
		/// <summary>
		/// aniCount is the amount still to subtract from value1 while a count-up runs, maxCount the
		/// full difference it started from; both are 0 at rest.
		/// </summary>
		protected double maxCount;
		/// <summary>
		/// Duration of the count-up in seconds, replaced by each SetAnimeted call.
		/// </summary>
		protected float times = 0.5f;
		protected IEnumerator countupCoroutine;

        //--virtual--
        public virtual void drawValue(){}

		//値設定
		public void Set(double v1)
		{
			m_value1 = v1;
			drawValue();
		}

		public void Set(int v1)
		{
			Set((double)v1);
		}

		public void Set(float v1)
		{
			Set((double)v1);
		}

		/// <summary>
		/// Writes max1 and value1 together and redraws once.
		/// </summary>
		public void Set(double v1, double m1)
		{
			m_max1 = m1;
			m_value1 = v1;
			drawValue();
		}

		public void Set(int v1, int m1)
		{
			Set((double)v1, (double)m1);
		}

		public void Set(float v1, float m1)
		{
			Set((double)v1, (double)m1);
		}

		public void Set2(double v1, double v2)
		{
			m_value1 = v1;
			m_value2 = v2;
			drawValue();
		}

		public void Set2(int v1, int v2)
		{
			Set2((double)v1, (double)v2);
		}

		public void Set2(float v1, float v2)
		{
			Set2((double)v1, (double)v2);
		}

		public void Set2(double v1, double m1, double v2, double m2)
		{
			m_max1 = m1;
			m_value1 = v1;
			m_max2 = m2;
			m_value2 = v2;
			drawValue();
		}

		public void Set2(int v1, int m1, int v2, int m2)
		{
			Set2((double)v1, (double)m1, (double)v2, (double)m2);
		}

		public void Set2(float v1, float m1, float v2, float m2)
		{
			Set2((double)v1, (double)m1, (double)v2, (double)m2);
		}

		/// <summary>
		/// Sets value1 to the max1 bound.
		/// </summary>
		public void SetMin()
		{
			m_value1 = m_max1;
			drawValue();
		}

		/// <summary>
		/// Sets value1 to the min1 bound.
		/// </summary>
		public void SetMax()
		{
			m_value1 = m_min1;
			drawValue();
		}

		public void SetActive(bool fl)
		{
			gameObject.SetActive(fl);
		}

		/// <summary>
		/// Redraws and returns true only when the value differs; an equal value returns false
		/// without drawing, so repeated calls with the same value cost nothing.
		/// </summary>
		public bool Check(double v1)
		{
			if (m_value1 != v1){
				m_value1 = v1;
				drawValue();
				return true;
			}
			return false;
		}

		public bool Check(int v1)
		{
			return Check((double)v1);
		}

		public bool Check(float v1)
		{
			return Check((double)v1);
		}

		public bool Check2(double v1)
		{
			if (m_value2 != v1){
				m_value2 = v1;
				drawValue();
				return true;
			}
			return false;
		}

		public bool Check2(int v1)
		{
			return Check2((double)v1);
		}

		public bool Check2(float v1)
		{
			return Check2((double)v1);
		}

		public bool Check(double v1, double m1)
		{
			if (m_value1 != v1 || m_max1 != m1){
				m_max1 = m1;
				m_value1 = v1;
				drawValue();
				return true;
			}
			return false;
		}

		public bool Check(int v1, int m1)
		{
			return Check((double)v1, (double)m1);
		}

		public bool Check(float v1, float m1)
		{
			return Check((double)v1, (double)m1);
		}

        public static bool CheckText(Text txt, string str)
        {
            return CheckText(txt, true, str);
        }

        /// <summary>
        /// Compares the current text with str; when they differ it writes str, or an empty string
        /// when b is false, and returns true. With b false and the text already equal to str,
        /// nothing changes.
        /// </summary>
        public static bool CheckText(Text txt, bool b, string str)
        {
            if (txt.text != str)
            {
                if (b) {
                    txt.text = str;
                } else {
                    txt.text = string.Empty;
                }
                return true;
            }
            return false;
        }

		/// <summary>
		/// Acts only once a count-up has been started: it stops the coroutine, clears the offset
		/// and redraws the final value.
		/// </summary>
		public void StopAnimeted()
		{
			if (countupCoroutine != null){
				StopCoroutine(countupCoroutine);
				aniCount = maxCount = 0;
				drawValue();
			}
		}

		//アニメ付値設定
		public void SetAnimeted(double num, float tm)
		{
			// A running count is stopped first, its offset cleared, so two coroutines never write
			// aniCount at once and an unchanged value shows as it is.
			StopAnimeted();
			// Example: value1 100 and num 150 give maxCount 50; value1 becomes 150 at once and the
			// display counts up from 100 as aniCount falls to 0.
			if (m_value1 != num){
                times = tm;
				maxCount = num - m_value1;
				aniCount = 0;
				m_value1 = num;
				countupCoroutine = execTransScene();
				StartCoroutine(countupCoroutine);
			}
		}

		protected IEnumerator execTransScene()
		{
			float time = 0f;

			// The first frame is skipped before the count begins.
			yield return 0;

			// rate is clamped to 1, so the last pass sets aniCount to 0; with times 0 the first
			// division gives infinity, which the clamp also turns into 1.
			while (time <= times){
				time += Time.deltaTime;
				float rate = time / times;
				if (rate > 1f){
					rate = 1f;
				}
				aniCount = maxCount*(1 - rate);
				drawValue();
				yield return 0;
			}
			aniCount = maxCount = 0;
			drawValue();
		}

		public void ValueReset()
		{
			m_value1 = 0;
			m_value2 = 0;
			drawValue();
		}

		public void ValueResetMax()
		{
			m_value1 = 0;
			m_value2 = 0;
			m_max1 = 0;
			m_max2 = 0;
			drawValue();
		}

        public int GetInt(double v)
        {
            // Floors toward negative infinity, so -1.5 gives -2, not -1.
            return (int)Math.Floor(v);
        }
    }

	//値默認
	[AddComponentMenu("Core/valueSetControl")]
	[DisallowMultipleComponent]
	public class valueSetControl : valueControl
	{
        [SerializeField]
        private string m_mode;
        public string mode { get { return m_mode; } set { m_mode = value; } }

		/// <summary>
		/// Composite format for string.Format: {0} shown value, {1} max1, {2} second value, {3}
		/// max2.
		/// </summary>
		[SerializeField]
		private string m_fix;
		public string fix{ get{ return m_fix; } set{ m_fix = value; } }

		//--Value Parameter--
		public override void drawValue()
		{
			//max
			double cnt = m_value1 - aniCount;
			// A max of 0 means no upper clamp; the min clamp always applies.
			if (m_max1 < cnt && m_max1 != 0)
			{
				cnt = m_max1;
			}
			if (m_min1 > cnt)
			{
				cnt = m_min1;
			}
			//low
			double cnt2 = m_value2;
			if (m_max2 < cnt2 && m_max2 != 0)
			{
				cnt2 = m_max2;
			}
			if (m_min2 > cnt2)
			{
				cnt2 = m_min2;
			}
			bool fl = m_zeroNone && cnt == 0 && cnt2 == 0;
            if (m_TextTarget != null){
                if (!fl)
                {
                    string m = string.Empty;
                    if (plusOne)
                    {
                        // plusOne shows every figure one higher; the max arguments come unclamped
                        // from max1 and max2. With fix "{0}/{1}", value 0 and max1 9 read 1/10.
                        m = string.Format(m_fix, GetInt(cnt + 1), GetInt(max1 + 1), GetInt(cnt2 + 1), GetInt(max2 + 1));
                    } else {
                        m = string.Format(m_fix, GetInt(cnt), GetInt(max1), GetInt(cnt2), GetInt(max2));
                    }
                    m_TextTarget.text = m;
                } else {
                    m_TextTarget.text = string.Empty;
                }
            }
		}
	}

	[DisallowMultipleComponent]
	public class valueSpControl : valueControl
	{
		[SerializeField]
		protected Image m_ImageTarget1;
		[SerializeField]
		protected Image m_ImageTarget2;

		//--Value Parameter--
		public override void drawValue()
		{
			//max
			double cnt = m_value1;
			// Here max1 clamps even when it is 0, unlike the text controls.
			if (m_max1 < cnt)
			{
				cnt = m_max1;
			}
			if (m_min1 > cnt)
			{
				cnt = m_min1;
			}

			if (m_ImageTarget1 != null)
			{
				// Fills are in tenths: max1 7 gives 0.7, and a value of 4.6 floors to 0.4.
				m_ImageTarget1.fillAmount = Mathf.Floor((float)m_max1) / 10;
			}
			if (m_ImageTarget2 != null)
			{
				m_ImageTarget2.fillAmount = Mathf.Floor((float)cnt) / 10;
			}

		}
	}

	//value控制
	[DisallowMultipleComponent]
	public class valueSta2Control : valueControl
	{
        [SerializeField]
        private string m_mode;
        public string mode { get { return m_mode; } set { m_mode = value; } }

		[SerializeField]
		private string m_fix;
		public string fix{ get{ return m_fix; } set{ m_fix = value; } }

        /// <summary>
        /// Shows the current value left-aligned in three columns and, beside it, how far value2 is
        /// above or below it. Example: value 12 and value2 15 give "12 " then a cyan ↑3; value2 9
        /// gives a red ↓3. Both zero give empty text; no clamps apply.
        /// </summary>
        public override void drawValue()
        {
            double cnt = m_value1 - aniCount;
            double cnt2 = m_value2;
            if(m_TextTarget != null){
                int ia = (int)cnt;
                int ib = (int)cnt2 - ia;

                string fmt = "{0,-3}";

                if (ib > 0)
                {
                    fmt = "{0,-3} <color=cyan>↑{1}</color>";
                }
                else if (ib < 0)
                {
                    fmt = "{0,-3} <color=red>↓{1}</color>";
                }
                else if (ia == 0 && ib == 0)
                {
                    fmt = string.Empty;
                }
                m_TextTarget.text = string.Format(fmt, ia, Mathf.Abs(ib));
            }
        }
	}

	[DisallowMultipleComponent]
	public class valueStaControl : valueControl
	{
		[SerializeField]
		private string m_mode;
		public string mode{ get{ return m_mode; } set{ m_mode = value; } }

		[SerializeField]
		private string m_fix;
		public string fix{ get{ return m_fix; } set{ m_fix = value; } }

		/// <summary>
		/// When set, an arrow chosen by the sign of the raw, unclamped m_value2 is put before the
		/// text.
		/// </summary>
		[SerializeField]
		private bool m_upd;

		//--Value Parameter--
		public override void drawValue()
		{
			//max
			double cnt1 = m_value1 - aniCount;
			if (m_max1 < cnt1 && m_max1 != 0)
			{
				cnt1 = m_max1;
			}
			if (m_min1 > cnt1)
			{
				cnt1 = m_min1;
			}
			//max
			double cnt2 = m_value2;
			if (m_max2 < cnt2 && m_max2 != 0)
			{
				cnt2 = m_max2;
			}
			if (m_min2 > cnt2)
			{
				cnt2 = m_min2;
			}
			// Signs come from the clamped values; value2 is then made absolute so its sign is
			// carried only by s2, e.g. -3 becomes s2 "-" and 3.
			string s1 = "+";
			if (cnt1 < 0)
			{
				s1 = "-";
			}
			string s2 = "+";
			if (cnt2 < 0)
			{
				s2 = "-";
			}
			cnt2 = Mathf.Abs((int)cnt2);

			// Unity's bool conversion of a UI object is false for null or destroyed objects.
			if (m_TextTarget)
			{
				string m = string.Empty;
				m = string.Format(m_fix, s1, (int)cnt1, s2, (int)cnt2);
				string ba = string.Empty;
				if (m_upd)
				{
					if (m_value2 > 0)
					{
						ba = "<color=cyan>↑</color>";
					}
					else if (m_value2 < 0)
					{
						ba = "<color=red>↓</color>";
					}
				}
				m_TextTarget.text = ba + m;
			}
		}
	}
}
