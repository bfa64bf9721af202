using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace CoreSystem
{
    /// <summary>
    /// Button module that can be dragged and the drop position can be received.
    /// </summary>
	[RequireComponent(typeof(coreButtonExpander))]
	[AddComponentMenu("Core/coreButtonDrugExpander")]
	[DisallowMultipleComponent]
	[RequireComponent(typeof(CanvasGroup))]
	public class coreButtonDrugExpander : coreDrugExpanderBase<coreButtonExpander, Button>, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
	{
	}
}
