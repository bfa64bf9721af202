/*
 * Runs the quest selection screen. It lists the quests that pass Conditions.QuestConditions, shows
 * the chosen quest's text, image, clear state and medal, and lets the player accept a quest, give
 * one up, or adjust the extra difficulty. ShowEnd builds the list and the detail view; each toggle
 * carries a quest id that OnSelectQuest resolves back to selectQuest before redrawing. Accepting
 * passes through a yes/no dialog and an error check, then a coroutine writes the quest into
 * gameDatas.Instance.userData.GameData, which also supplies questIndex, quests and difficulty2 to
 * this screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CoreSystem;

public class questControl : SceneControlBase, IDrawUpdateHandler
{
	#region[component]
	[SerializeField] RectTransform m_Panel = null;
	[SerializeField] CanvasGroup m_listPanel = null;
	[SerializeField] GameObject m_ToggleList = null;
	/// <summary>
	/// Holds the toggle rows created by drawList; they are destroyed and cleared before each
	/// rebuild.
	/// </summary>
	List<GameObject> m_ToggleLists;

	[SerializeField] Image m_Image = null;
	[SerializeField] Image m_conImage = null;
	[SerializeField] Text m_titleText = null;
	[SerializeField] Text m_mainText = null;
	[SerializeField] valueControl m_LineText = null;
	[SerializeField] valueControl m_DiffCount = null;
	/// <summary>
	/// A working copy of difficulty2, set in Awake and changed by OnUpDownDiff.
	/// </summary>
	int DiffCount;
	[SerializeField] CanvasGroup m_GButton = null;
	[SerializeField] Button m_cancelButton = null;

	[System.NonSerialized]
	public QuestDataSet selectQuest;
	List<QuestDataSet> m_QuestList;
	#endregion

	public Color lineTextColor;

	public GameObject NowText;
	public GameObject medalQ;
	public itemCView ItemSmall;
	public valueControl ValueText;
	public GameObject ClearText;

	/// <summary>
	/// Nulls most resolved references before SetControlComponents runs again; m_LineText,
	/// m_ToggleList, NowText, medalQ, ItemSmall, ValueText and ClearText keep their current values.
	/// </summary>
	public override void ResetControlComponents ()
	{
		m_Panel = null;
		m_listPanel = null;
		m_Image = null;
		m_conImage = null;
		m_titleText = null;
		m_mainText = null;
		m_DiffCount = null;
		m_GButton = null;
		m_cancelButton = null;
		SetControlComponents ();
	}

	#region[setting from unity UI inspector]
    public override void SetControlComponents ()
	{
		m_Panel = this.CheckComponents<RectTransform>(m_Panel, "Panel");
		m_listPanel = this.CheckComponents<CanvasGroup>(m_listPanel, "Panel/List/Panel");
		m_Image = this.CheckComponents<Image>(m_Image, "Panel/Image");
		m_conImage = this.CheckComponents<Image>(m_conImage, "Panel/conImage");
		m_titleText = this.CheckComponents<Text>(m_titleText, "Panel/titleText");
		m_mainText = this.CheckComponents<Text>(m_mainText, "Panel/mainText");
		m_LineText = this.CheckComponents<valueControl>(m_LineText, "Panel/LineText");
		ClearText = this.CheckGameObjects(ClearText, "Panel/ClearText");
		m_DiffCount = this.CheckComponents<valueControl>(m_DiffCount, "Panel/GButton/Diff/Panel/Text");
		m_GButton = this.CheckComponents<CanvasGroup>(m_GButton, "Panel/GButton");
		m_cancelButton = this.CheckComponents<Button>(m_cancelButton, "Panel/cancelButton");

		NowText = this.CheckGameObjects(NowText, "Panel/NowText");
		medalQ = this.CheckGameObjects(medalQ, "Panel/medalQ");
		ItemSmall = this.CheckComponents<itemCView>(ItemSmall, "Panel/medalQ/ItemSmallPrefab");
		ValueText = this.CheckComponents<valueControl>(ValueText, "Panel/medalQ/ValueText");
    }
	#endregion

	void Awake()
	{
		m_ToggleLists = new List<GameObject>();
		m_QuestList = new List<QuestDataSet>();
		m_listPanel.alpha = 0f;

		// While questIndex is -1 only the accept button group is usable; once a quest index is
		// stored, only the cancel button is.
		if(gameDatas.Instance.userData.GameData.questIndex == -1)
		{
			m_GButton.interactable = true;
			m_cancelButton.interactable = false;
		}else{
			m_GButton.interactable = false;
			m_cancelButton.interactable = true;
		}

		DiffCount = gameDatas.Instance.userData.GameData.difficulty2;
		m_DiffCount.Set(DiffCount);

		clearDraws();
		// Reaches the Text by child position, taking the first child and then its fourth child, so
		// reordering that hierarchy breaks this line.
		m_GButton.transform.GetChild(0).GetChild(3).gameObject.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	List<QuestDataSet> selectList()
	{
		List<QuestDataSet> questLists = gameDatas.loadDataSetDynamicCached<QuestDataSet>();
		List<QuestDataSet> ListResult = new List<QuestDataSet>();

		Conditions.QuestConditions condition = new Conditions.QuestConditions(gameDatas.Instance, questLists);

		// The result keeps the cached order, filtered by GetConditions on each quest id.
		foreach(QuestDataSet quest in questLists)
		{
			if(condition.GetConditions(quest.id))
			{
				ListResult.Add(quest);
			}
		}


		return ListResult;
	}


	void drawList()
	{
		#region[clear data]
		for(int i = 0;i < m_ToggleLists.Count;i++)
		{
			Destroy(m_ToggleLists[i]);
		}
		// The quest list is fetched only while it is empty, so later redraws reuse the first
		// result.
		if(m_QuestList.Count == 0)
		{
			m_QuestList.Clear();
			m_QuestList.AddRange(selectList());
		}
		#endregion
		#region[setting select]
		if(gameDatas.Instance.userData.GameData.questIndex == -1)
		{
			// Reads index 0, so at least one quest must pass the conditions when no quest is
			// active.
			selectQuest = m_QuestList[0];
		}else{
			selectQuest = gameDatas.Instance.userData.GameData.quests;
		}
		#endregion

		m_ToggleLists.Clear();
		// Rows are 25 units tall: 4 quests give a 390 by 100 panel with rows anchored at 0, -25,
		// -50 and -75.
		m_listPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(390f, 25f * m_QuestList.Count);

		for(int i = 0;i < m_QuestList.Count;i++)
		{
			GameObject newList = Instantiate(m_ToggleList) as GameObject;
			newList.transform.SetParent(m_listPanel.transform);
			newList.transform.localScale = Vector3.one;
			newList.name = "list" + i.ToString();
			newList.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -25 * i);
			// The quest id stored here is the value OnSelectQuest reads back.
			newList.GetComponent<coreToggleExpander>().DragData = m_QuestList[i].id;
			newList.transform.Find("Labels").GetComponent<Text>().text = "★" + m_QuestList[i].difficulty.ToString();
			newList.transform.Find("Label").GetComponent<Text>().text = m_QuestList[i].name;
			if(gameDatas.Instance.userData.GameData.questIndex == m_QuestList[i].id)
			{
				newList.transform.Find("Image").GetComponent<Image>().color = Color.white;
			}else{
				newList.transform.Find("Image").GetComponent<Image>().color = new Color(1f,1f,1f,0.3f);
			}
			// Label colour: quests with a medal use lineTextColor; other quests turn grey once
			// cleared and stay white otherwise.
			if(m_QuestList[i].medal.id != 0)
			{
				newList.transform.Find("Label").GetComponent<Text>().color = lineTextColor;
			}else{
				// Indexes questCounter by quest id as a list position, whereas draws searches it
				// with Find, so ids must be valid positions here.
				var qc = gameDatas.Instance.userData.GameData.questCounter[m_QuestList[i].id];
				if(qc != null && qc.clearCounter > 0)
				{
					newList.transform.Find("Label").GetComponent<Text>().color = new Color(0.7f,0.7f,0.7f,1f);
				}else{
					newList.transform.Find("Label").GetComponent<Text>().color = Color.white;
				}
			}
			if(m_QuestList[i].Equals(selectQuest))
			{
				newList.GetComponent<Toggle>().isOn = true;
			}
			m_ToggleLists.Add(newList);
		}
	}

	void clearList()
	{
		#region[component list clear]
		for(int i = 0;i < m_ToggleLists.Count;i++)
		{
			Destroy(m_ToggleLists[i]);
		}
		m_ToggleLists.Clear();
		#endregion
	}

	/// <summary>
	/// Blanks every detail widget, so draws starts clean and a null selection leaves the panel
	/// empty.
	/// </summary>
	void clearDraws()
	{
		m_titleText.text = string.Empty;
		m_mainText.text = string.Empty;
		m_LineText.Set(0);
		m_Image.overrideSprite = null;
		NowText.SetActive(false);
		ClearText.SetActive(false);
		ValueText.Set(0);
		medalQ.SetActive(false);
	}

	void draws()
	{
		clearDraws();
		if(selectQuest == null)
		{
			return;
		}
		m_titleText.text = selectQuest.name;
		// Semicolons in the comment text become line breaks.
		m_mainText.text = selectQuest.comment.Replace(";","\n");
		// This value comes from avgFlags[77], not from the selected quest.
		m_LineText.Set(gameDatas.Instance.userData.GameData.avgFlags[77]);
		// For example, an image name of q1 loads menuimage/q1.png.
		m_Image.overrideSprite = binaryLoad.Load<Sprite>("menuimage/" + selectQuest.image + ".png");

		if(gameDatas.Instance.userData.GameData.questIndex == selectQuest.id)
		{
			NowText.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
			NowText.SetActive(true);
		}
		var qc = gameDatas.Instance.userData.GameData.questCounter.Find(a => {return a.id == selectQuest.id;});
		if(qc != null && qc.clearCounter > 0)
		{
			ClearText.SetActive(true);
		}

		if(selectQuest.medal.id != 0)
		{
			// Prefers the player's own item with the medal id and keeps its button active; if none
			// is owned, the button is disabled and the item master data is shown instead.
			var mdData = gameDatas.Instance.userData.userItem.Find(a => {return a.index == selectQuest.medal.id;});

			if(mdData == null)
			{
				ItemSmall.GetComponent<Button>().interactable = false;
				mdData = gameDatas.Instance.getExtData<ItemDataSet>().Find(a => {return a.index == selectQuest.medal.id;});
			}else{
				ItemSmall.GetComponent<Button>().interactable = true;
			}

			ItemSmall.transform.localPosition = new Vector3(-85.2f, -31.1f, 0f);
			ItemSmall.DataDraw(mdData);

			ValueText.transform.localPosition = new Vector3(20.7f, -15.6f, 0f);
			ValueText.Set(selectQuest.medal.count);

			medalQ.transform.GetChild(1).localPosition = new Vector3(-140.9f, -21.1f, 0f);
			medalQ.SetActive(true);
		}

	}

	public void OnSelectQuest(coreButtonEventData ev)
	{
		// If no listed quest has that id, selectQuest becomes null and draws leaves the details
		// blank.
		int id = (int)ev.selectTarget.GetComponent<coreToggleExpander>().DragData;
		selectQuest = m_QuestList.Find(a => {return a.id == id;});
		draws();
	}

	public void OnApplyQuest()
	{
		dialogcontrol.QueueDialog("Accept this quest?", OnApplyQuestExec, dialogControl.Mode.YesNo);
	}

	public void OnApplyQuestExec(bool b)
	{
		if(b)
		{
			string errText = new Conditions.QuestConditions(gameDatas.Instance, null).ErrorCheck(this);
			// A non-empty message from ErrorCheck is shown in a check dialog and stops the apply.
			if(errText != string.Empty)
			{
				dialogcontrol.QueueDialog(errText, null, dialogControl.Mode.Check);
				return;
			}
			StartCoroutine(OnApplyQuestExecCall());
		}

	}

	/// <summary>
	/// Spreads the work over frames: SetFlgStorP runs one frame after the dialog closes and before
	/// any GameData field changes, and OnLoadRoots with the quest's display value runs one frame
	/// after the buttons are switched.
	/// </summary>
	IEnumerator OnApplyQuestExecCall()
	{
		yield return null;

		gameDatas.Instance.SetFlgStorP();
		yield return null;
		#region[apply gameDatas]
		gameDatas.Instance.userData.GameData.questIndex = selectQuest.id;
		// Copies the selection into the existing quests object rather than replacing the
		// reference.
		gameDatas.Instance.userData.GameData.quests.Set(selectQuest);
		gameDatas.Instance.userData.GameData.difficulty2 = DiffCount;
		//メダルを引く
		var mdData = gameDatas.Instance.userData.userItem.Find(a => {return a.index >= 800 && a.index == selectQuest.medal.id;});
		if(mdData != null)
		{
			mdData.count[1] -= selectQuest.medal.count;
		}
		gameDatas.Instance.userData.GameData.StartQuest(selectQuest.id);
		#endregion

		m_GButton.interactable = false;
		m_cancelButton.interactable = true;
		yield return null;
		sideMenuControl.OnLoadRoots(selectQuest.display);
	}

	public void OnCancelQuest()
	{
		dialogcontrol.QueueDialog("Give up this quest?;Your data will be reset to the point before you accepted the quest.", OnCancelQuestExec, dialogControl.Mode.YesNo);
	}

	public void OnCancelQuestExec(bool b)
	{
		if(b)
		{
			// Stops the music before RecallProcess runs.
			SoundManager5.Instance.StopBgmFadeCut();
			gameDatas.Instance.RecallProcess();
		}
	}

	public void OnUpDownDiff(int b)
	{
		int maxcount;
		// Sets the cap on extra difficulty by base difficulty: 2 allows 2, 3 allows 4, 4 allows 6,
		// 5 allows 9, and anything else allows 0. Example: base 3, DiffCount 3 and b = 2 give 5,
		// which is clamped to 4.
		switch(gameDatas.Instance.userData.GameData.difficulty)
		{
			case 2:
			maxcount = 2;
			break;
			case 3:
			maxcount = 4;
			break;
			case 4:
			maxcount = 6;
			break;
			case 5:
			maxcount = 9;
			break;
			default:
			maxcount = 0;
			break;
		}

		DiffCount += b;
		if(DiffCount < 0)
		{
			DiffCount = 0;
		}
		if(DiffCount > maxcount)
		{
			DiffCount = maxcount;
		}
		// Written to difficulty2 at once, before any quest is accepted.
		gameDatas.Instance.userData.GameData.difficulty2 = DiffCount;
		m_DiffCount.Set(DiffCount);
	}

	#region[behavior]
	//更新イベント
	public void OnDrawUpdate()
	{

	}

	public override void Show()
	{
		m_isShow = true;
	}

	/// <summary>
	/// The list and the details are built only here; after that the list panel, hidden since Awake,
	/// is made visible.
	/// </summary>
	public override void ShowEnd()
	{
		drawList();
		draws();
		m_listPanel.alpha = 1f;
	}

	public override void Hide ()
	{
		m_isShow = false;
	}

	public override void HideEnd ()
	{

	}
	#endregion
}
