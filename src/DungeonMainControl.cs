/*
 * Locks the UI event system when the scene starts and unlocks it after a delay that UIMod settings
 * derive from one second, so clicks during the opening are ignored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CoreSystem;
using System.Collections.Generic;
using Talmevia.uGUI;


public class DungeonMainControl : MonoBehaviour
{

    [SerializeField]
	private GameObject m_memberView = null;
	// Use this for initialization
	void Start () 
	{
        StartCoroutine(lockWait());
    }

	// Update is called once per frame
	void Update () 
	{
	}



    IEnumerator lockWait()
    {
        coreButtonExpander.LockEventSystem();
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(1f));
        coreButtonExpander.UnlockEventSystem();
    }

}
