using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CoreSystem
{
	/// <summary>
	/// Drug behavior of GUI Button event.
	/// </summary>
	[RequireComponent( typeof( Button ) )]
	public class coreDrugUnitExpander : coreDrugExpander
	{

	}
}
