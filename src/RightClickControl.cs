/*
 * Polls each frame for the right mouse button being released while an enabled EventSystem exists,
 * ClickTarget is non-empty and interactable is true, and then iterates over the ClickTarget
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[AddComponentMenu("Core/RightClickControl")]
public class RightClickControl : MonoBehaviour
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
		if(EventSystem.current != null && EventSystem.current.enabled)
		{
			if(ClickTarget.Length > 0)
			{
				// GetMouseButtonUp(1) is true only on the frame in which the right button is
				// released.
				if(Input.GetMouseButtonUp(1))
				{
					if(interactable)
					{
						foreach(GameObject cls in ClickTarget)
						{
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
