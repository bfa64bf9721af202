/*
 * Shows a movement-arrow or turn marker under the mouse once the pointer has rested on an arrow
 * area for ten frames with no key, auto-move, action or battle going on. putArrowNo remembers the
 * marker that is on so it can be turned off when the area changes or a condition lapses.
 */
using UnityEngine;

public class ArrowPut : MonoBehaviour
{

	public GameObject dGD;
	private DGData dGData;

	public int putArrowNo = -1;

	public GameObject[] arrowMark;
	public GameObject[] turnMark;

	private int waitCount = 0;

	void Awake ()
	{
		dGData = dGD.GetComponent<DGData> ();
	}

	void Update ()
	{
		if (dGData.initFlg) {
			return;
		}
		if (!dGData.inputWaitFlg) {
			if (!dGData.autoMoveFlg && !dGData.fifoFlg && !dGData.actionKeyFlg && !dGData.battleInfo.battleFlg) {
				// waitCount counts consecutive qualifying frames, and any failing frame resets it,
				// so a marker appears only after ten in a row.
				if (waitCount < 10) {
					if (dGData.inputKeyMove == -2 && dGData.inputKeyDir == -1 && !dGData.inputKey.inputKeyAlt && dGData.inputMode == 0 && dGData.mouseArrowArea >= 0 && dGData.mouseTouchSwitch == 0) {
						waitCount++;

					} else {
						waitCount = 0;
					}
				} else {
					if (dGData.inputKeyMove == -2 && dGData.inputKeyDir == -1 && !dGData.inputKey.inputKeyAlt && dGData.inputMode == 0 && dGData.mouseArrowArea >= 0 && dGData.mouseTouchSwitch == 0) {
						if (putArrowNo != dGData.mouseArrowArea) {
							putArrowNo = ArrowOnOff (dGData.mouseArrowArea, putArrowNo);
						}
					} else {
						putArrowNo = ArrowOnOff (-1, putArrowNo);
						waitCount = 0;
					}
				}
			} else {
				putArrowNo = ArrowOnOff (-1, putArrowNo);
				waitCount = 0;
			}
		} else {
			putArrowNo = ArrowOnOff (-1, putArrowNo);
			waitCount = 0;
		}
	}

	/// <summary>
	/// Turns onNo on and offNo off, with -1 meaning none, and returns onNo as the marker now shown.
	/// </summary>
	int ArrowOnOff (int onNo, int offNo)
	{

		if (onNo > -1) {
			ArrowOnOffSet (onNo, true);
		}
		if (offNo > -1) {
			ArrowOnOffSet (offNo, false);
		}
		return onNo;
	}

	void ArrowOnOffSet (int setNo, bool setFlg)
	{
		// Numbers from 10 up select arrowMark[n - 10]; lower numbers select turnMark[n].
		if (setNo >= 10) {
			arrowMark [setNo - 10].SetActive (setFlg);
		} else {
			turnMark [setNo].SetActive (setFlg);
		}
	}

}
