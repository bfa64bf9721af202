using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CoreSystem
{
	/// <summary>
	/// Drug behavior of GUI Button event.
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent( typeof( coreToggleExpander ) )]
	[AddComponentMenu ("Core/coreToggleDrugExpander")]
	[RequireComponent( typeof( CanvasGroup ) )]
	public class coreToggleDrugExpander : coreDrugExpanderBase<coreToggleExpander,Toggle>
		, IBeginDragHandler
		, IDragHandler
		, IEndDragHandler
	{
		
	}
}
