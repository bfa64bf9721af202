/*
 * Runs the scene-recollection gallery page. Each active child of a page counts as one entry. An
 * entry is unlocked when it is named "enable" or when the scene log check for its name passes.
 * Start rebinds components first, then counts, shows the percentage, sets the buttons and shows
 * the current page.
 */
using CoreSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExtraSceneControl : ComponentsControlBase, IExtraHandler
{
	public int sceneMode;
	[SerializeField]
	private ToggleGroup m_PagesButton;			//ページ選択ボタン
	[SerializeField]
	private GameObject[] m_Pages;				//ページ表示
	[SerializeField]
	private valueSetControl m_ParText;				//収集率
	[SerializeField]
	private Text m_TitleText;				//タイトル
	public int nowCount = 0;
	public int maxCount = 0;
	public bool testAllTrack = false;

	//＝＝＝ SceneControlBase ＝＝＝
	public override void ResetControlComponents()
	{
		m_PagesButton = null;
		m_ParText = null;
		m_TitleText = null;
		SetControlComponents ();
	}

	public override void SetControlComponents()
	{
		m_PagesButton = CheckComponents(m_PagesButton,"Pages");
		m_ParText = CheckComponents(m_ParText,"ParText");
		m_TitleText = CheckComponents(m_TitleText,"TitleText");
	}

	//＝＝＝ MonoBehaviour ＝＝＝
	void Start()
	{
		SetControlComponents ();
		allcount ();
		// Example: 8 of 10 unlocked shows 80; 1 of 3 rounds to 33.3333.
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
		coreToggleExpander.SetToggleGroup (m_PagesButton, "Toggle" + (ExtraControl.pages + 1));
	}

	public void checkScene()
	{
		foreach (GameObject go in m_Pages) 
		{
			foreach (Transform tran in go.transform)
			{
				if (tran.gameObject.activeSelf) {
					// Inactive children are skipped, so they neither count nor change state.
					if (testAllTrack) {
						tran.gameObject.GetComponent<Button> ().interactable = true;
					} 
					else if (tran.name == "enable") {

						tran.gameObject.GetComponent<Button> ().interactable = true;
					} else {
						tran.gameObject.GetComponent<Button> ().interactable = gameDatas.Instance.systemData.avgDataControl.GetSceneLogCheck (tran.name);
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
					// Every active child adds one to the total, and unlocked ones also add one to
					// the progress.
					maxCount++;
					if (tran.name == "enable") {

						nowCount++;
					} else {
						if(gameDatas.Instance.systemData.avgDataControl.GetSceneLogCheck (tran.name))nowCount++;
					}
				}
			}
		}
	}

	public void OnPointerEnter(string ev)
	{
		// The hovered entry's text replaces the title at font size 20.
		m_TitleText.fontSize = 20;
		m_TitleText.text = ev;
	}
}
