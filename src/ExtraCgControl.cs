/*
 * Runs the CG gallery page. On Start, allcount sums the collection totals, the percentage is
 * shown, checkScene enables buttons from the image log, and Init shows the current page. The
 * shared static ExtraControl.pages decides which page is visible.
 */
using CoreSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExtraCgControl : ComponentsControlBase, IExtraHandler
{
	public int sceneMode;
	[SerializeField]
	private ToggleGroup m_PagesButton;			//ページ選択ボタン
	[SerializeField]
	private GameObject[] m_Pages;				//ページ表示
	[SerializeField]
	private valueSetControl m_ParText;				//収集率
	/// <summary>
	/// Both counters only accumulate in allcount and are never reset, so allcount must run once per
	/// instance.
	/// </summary>
	public int nowCount = 0;
	public int maxCount = 0;
	public bool testAllTrack = false;

	//＝＝＝ SceneControlBase ＝＝＝
	public override void ResetControlComponents()
	{
		m_PagesButton = null;
		m_ParText = null;
		SetControlComponents ();
	}

	public override void SetControlComponents()
	{
		m_PagesButton = CheckComponents(m_PagesButton,"Pages");
		m_ParText = CheckComponents(m_ParText,"ParText");
	}

	//＝＝＝ MonoBehaviour ＝＝＝
	void Start()
	{
		allcount ();
		// Example: nowCount 30 and maxCount 120 give 25. With maxCount 0 the double division gives
		// NaN.
		double i = Math.Round((double)nowCount / maxCount*100,4);
		m_ParText.Set (i);
		checkScene ();
		Init ();
	}

	void Update()
	{
	}

	void OnDisable()
	{

	}

	//＝＝＝ IExtraHandler ＝＝＝
	public void InitEvent()
	{
		ExtraControl.modes = sceneMode;
		ExtraControl.pages = 0;
		Init ();
	}

	//＝＝＝ Original ＝＝＝
	public void Init()
	{
		foreach (GameObject go in m_Pages) 
		{
			go.SetActive (false);
		}
		m_Pages [ExtraControl.pages].SetActive (true);
		// Page toggles are named from one, so page 0 selects Toggle1.
		coreToggleExpander.SetToggleGroup (m_PagesButton, "Toggle" + (ExtraControl.pages + 1));
	}

	public void checkScene()
	{
		foreach (GameObject go in m_Pages) 
		{
			foreach (Transform tran in go.transform)
			{
				// testAllTrack unlocks everything. A child named "enable" is always enabled. Other
				// buttons follow the image log, and for active children the count label is shown
				// only when the entry is unlocked.
				if (testAllTrack) {
					tran.gameObject.GetComponent<Button>().interactable = true;
				}
				else if (tran.name == "enable") {

					tran.gameObject.GetComponent<Button>().interactable = true;
				} else {
					var flag = gameDatas.Instance.systemData.avgDataControl.CheckImageLog2 (tran.name);
					tran.gameObject.GetComponent<Button>().interactable = flag;
					if (tran.gameObject.activeSelf) {
						var log = gameDatas.Instance.systemData.avgDataControl.GetImageLog2 (tran.name);
						if (flag) {
							tran.gameObject.GetComponent<valueSetControl> ().TextTarget.enabled = true;
							tran.gameObject.GetComponent<valueSetControl> ().Set (log.Count);
						} else {
							tran.gameObject.GetComponent<valueSetControl> ().TextTarget.enabled = false;
						}
					}
				}
			}
		}
	}

	public void allcount()
	{
		foreach (GameObject go in m_Pages) 
		{
			foreach (Transform tran in go.transform)
			{
				if (tran.gameObject.activeSelf) {
					if (tran.gameObject.GetComponent<valueSetControl> () != null) {
						// Each active child that has a valueSetControl adds its max1 to the total
						// and the size of its image log to the progress.
						maxCount += (int)tran.gameObject.GetComponent<valueSetControl> ().max1;
						nowCount += gameDatas.Instance.systemData.avgDataControl.GetImageLog2 (tran.name).Count;
					}
				}
			}
		}
	}
}
