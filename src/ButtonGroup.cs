/*
 * Unity component holding a public list of Buttons; Awake does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonGroup : MonoBehaviour
{
	public List<Button> buttonGroup = new List<Button>();

	private void Awake()
	{
	}
}
