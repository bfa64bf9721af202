/*
 * Activates one of five item objects by icon number, using the mapping 0→Item4, 1→Item3, 2→Item2,
 * 3→Item0, 4→Item1; other numbers do nothing, and nothing is ever deactivated.
 */
using UnityEngine;

public class easyItemChange : MonoBehaviour {
	public GameObject Item0;
	public GameObject Item1;
	public GameObject Item2;
	public GameObject Item3;
	public GameObject Item4;

	public void ActionInit(int iconNo){
			ItemCgange(iconNo);
	}

	// 識別名で対応する装備をONにする
	void ItemCgange(int n){
		switch (n) {
			case 0: Item4.SetActive (true); break;
			case 1: Item3.SetActive (true); break;
			case 2: Item2.SetActive (true); break;
			case 3: Item0.SetActive (true); break;
			case 4: Item1.SetActive (true); break;
			default:  break;
		}
	}
}
