/*
 * Receives pointer clicks on its own object and passes right-button clicks on to each ClickTarget
 * that is active in the hierarchy, sending them through ExecuteEvents as a pointer click and
 * relabelling them as left clicks when toLeft is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[AddComponentMenu("Core/RightClickControl2")]
public class RightClickControl2 : MonoBehaviour,IPointerClickHandler
{
	public bool interactable = true;
	public GameObject[] ClickTarget;
	public bool toLeft;


	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

    void OnDisable()
    {
        
    }

    void OnDestroy()
    {
        
    }

	public void OnPointerClick (PointerEventData eventData)
	{
		if(ClickTarget.Length > 0 && eventData.button == PointerEventData.InputButton.Right)
		{
			if(interactable)
			{
				// The incoming eventData is changed in place, so every target receives the same
				// object with the rewritten button.
				if(toLeft){
					eventData.button = PointerEventData.InputButton.Left;
				}else{
					eventData.button = PointerEventData.InputButton.Right;
				}
				foreach(GameObject cls in ClickTarget)
				{
					if(cls.activeInHierarchy == true)
					{
						ExecuteEvents.Execute<IPointerClickHandler>(cls, eventData, ExecuteEvents.pointerClickHandler);
					}
				}
			}
		}
	}
}
