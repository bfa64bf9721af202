/*
 * Slider expander whose reset turns off click, enter and exit events, unlike the base reset, which
 * leaves click enabled.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CoreSystem
{
	/// <summary>
	/// Expander behavior of GUI Button event.
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Slider))]
	[AddComponentMenu("Core/coreSliderExpander")]
	public class coreSliderExpander : coreExpanderBase<Slider>
	{
		public override void ResetControlComponents()
		{

			m_enableClick = false;
			m_enableEnter = false;
			m_enableExit = false;
			
		}
	}
}
