/*
 * Turns a right-button press into a synthetic pointer click on one ClickTarget. Start registers
 * the component with CoreModal, clearing the registrations first when resetModal is set. Each
 * press is forwarded only if CoreModal.checkModal lets this component through.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[AddComponentMenu("Core/RightClickExpnder")]
public class RightClickExpnder : MonoBehaviour
{
	public bool interactable = true;
	public GameObject ClickTarget;
	public bool toLeft;

	public bool resetModal;
	public bool registModal;

	void  Aweke()
	{

	}

	// Use this for initialization
	void Start()
	{
		if(resetModal)
		{
			CoreModal.resetModal();
		}
		CoreModal.setModal(this);
	}

	// Update is called once per frame
	void Update()
	{
		if(ClickTarget != null)
		{
			// A right press made while the left button is held is ignored.
			if(!Input.GetMouseButton(0))
			{
				if(Input.GetMouseButtonDown(1))
				{
					if(interactable)
					{
						bool isThrough = CoreModal.checkModal(this);
						if(isThrough)
						{
							if(EventSystem.current != null)
							{
								// No real pointer event exists here, so a fresh PointerEventData
								// for the current EventSystem is built for each click.
								PointerEventData newPointer = new PointerEventData(EventSystem.current);
								if(toLeft){
									newPointer.button = PointerEventData.InputButton.Left;
								}else{
									newPointer.button = PointerEventData.InputButton.Right;
								}
								if(ClickTarget.activeInHierarchy == true)
								{
									ExecuteEvents.Execute<IPointerClickHandler>(ClickTarget, newPointer, ExecuteEvents.pointerClickHandler);
								}
							}
						}
					}
				}
			}
		}
	}

    void OnDisable()
    {
        
    }

    void OnDestroy()
    {
        
    }
}
