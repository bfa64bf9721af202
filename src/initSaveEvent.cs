using UnityEngine;

/// <summary>
/// Has no behaviour of its own.
/// </summary>
public class initSaveEvent : MonoBehaviour
{
	#region private members


	#endregion

	#region public members

	#endregion

	#region private methods

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	#endregion
}
