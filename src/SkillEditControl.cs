/*
 * Drives a skill-edit window for the character selected in memberStatusControl. It shows a grid of
 * skill icons and a detail panel, and holds a pending level change that is only committed on
 * apply. Clicking an icon sets selectSkill, SetSkillLevel builds up addLevel and costLevel, and
 * ShowStatus previews the result on a clone. ApplySkillLevel checks the change through
 * SkillEditConditions, spends skill points and raises the level. After any committed change the
 * character's status is recomputed, the grid and palette panel are redrawn, and other panels are
 * told by name to refresh. Show and Hide register and restore the window with CoreModal, and that
 * check gates the right-click close in Update.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem;
  
/// <summary>
/// リロード対象物の初期化・更新を行う
/// </summary>
public class SkillEditControl : ComponentsControlBase , IDrawUpdateHandler
{
	/// <summary>
	/// The skill picked by a left click. ApplySkillLevel raises this skill, and ShowStatus previews
	/// it with the pending levels added. Null means nothing is selected.
	/// </summary>
	[NonSerialized]
	public SkillDataSet selectSkill = null;
	[NonSerialized]
	public SkillDataSet overSkill = null;

	/// <summary>
	/// 選択中のキャラクタID
	/// </summary>
	public int selectId
	{
		get{
			// Reads the selected character index from memberStatusControl. A value of -1 means no
			// character, which InitSkillLevel checks before drawing.
			return memberStatusControl.selectId;
		}
	}

	/// <summary>
	/// コンポーネントの参照を削除
	/// </summary>
	public override void ResetControlComponents()
	{
		m_skillEditIconPanel	= null;
		m_SkillSetPanel			= null;
		NameText				= null;
		MemoText				= null;
		PowerText				= null;
		MpText					= null;
		RtText					= null;
		LevelText				= null;
		SPointText				= null;
		CPointText				= null;
		skillImage				= null;
		StarImage				= null;
		m_DataPanel				= null;
		// The three premise slots match the three-element arrays that SetControlComponents fills.
		for( int i = 0; i < 3; i++ )
		{
			premiseLevel[i]		= null;
			premise[i]			= null;
			premiseText[i]		= null;
		}
		charLevel				= null;
		//親オブジェクトのキャッシュを削除
		m_msc					= null;

		// GameObjectのnullチェックを兼ねて再取得
		SetControlComponents();
    }
		
	/// <summary>
	/// コンポーネントを取得
	/// </summary>
	public override void SetControlComponents()
    {
		// skillEdit画面内
		m_skillEditIconPanel = this.CheckComponents<skillEditIconPanelHandler>(m_skillEditIconPanel, "Panel");
		m_SkillSetPanel = this.CheckComponents <SkillSetPanelHandler>(m_SkillSetPanel, "SkillPanel");

		NameText = this.CheckComponents<Text>(NameText, "DataPanel/NameText");
		MemoText = this.CheckComponents<Text>(MemoText, "DataPanel/MemoText");
		PowerText = this.CheckComponents<valueSetControl>(PowerText, "DataPanel/PowerText");
		MpText = this.CheckComponents<valueSetControl>(MpText, "DataPanel/MpText");
		LevelmText = this.CheckComponents<valueSetControl>(LevelmText, "DataPanel/LevelmText");
		RtText = this.CheckComponents<valueSetControl>(RtText, "DataPanel/RtText");
		skillImage = this.CheckComponents<Image>(skillImage, "DataPanel/skillImage");
		StarImage = this.CheckComponents<RawImage>(StarImage, "DataPanel/StarImage");

		LevelText = this.CheckComponents<valueSetControl>(LevelText, "ImageLevel/LevelText");
		SPointText = this.CheckComponents<valueSetControl>(SPointText, "Image/SPointText");
		CPointText = this.CheckComponents<valueSetControl>(CPointText, "Image/CPointText");

		m_DataPanel = CheckGameObjects(m_DataPanel, "DataPanel");

		// Each of the three premise rows sits under Premise/premise0 to premise2 and has an icon,
		// a required-level label and a name text.
		for (int i = 0; i < 3; i++)
		{
			string ax = "Premise/premise" + i.ToString();
			premise[i] = this.CheckComponents<Image>	(premise[i],			ax + "/Image");
			premiseLevel[i] = this.CheckComponents<valueSetControl>(premiseLevel[i],	ax + "/Label");
			premiseText[i] = this.CheckComponents<Text>	(premiseText[i],		ax + "/Text");

		}
		charLevel = this.CheckComponents<valueSetControl>(charLevel, "Premise/penLevel/Point");
	}

	/// @cond
	//***********************************************************************
	// SkillEdit画面外
	//***********************************************************************

	memberStatusControl m_msc		= null;					// 親オブジェクトのキャッシュ
	// SkillEdit画面内
	[SerializeField]
	skillEditIconPanelHandler m_skillEditIconPanel		= null;					// アイテムボタン
	[SerializeField]
	SkillSetPanelHandler m_SkillSetPanel	= null;					// アイテムボタン
	public Text NameText			= null;					// 選択中のアイテム名
	public Text MemoText			= null;					// 選択中のアイテムメモ
	public valueSetControl PowerText;
	public valueSetControl MpText;
	public valueSetControl LevelmText;
	public valueSetControl RtText;
	public valueSetControl LevelText;
	public valueSetControl SPointText;
	public valueSetControl CPointText;
	public Image skillImage;
	public RawImage StarImage;
	[SerializeField]
	GameObject m_DataPanel			= null;


	public valueSetControl []premiseLevel = new valueSetControl[3];
	public Image []		 premise		= new Image[3];
	public Text []		 premiseText	= new Text[3];
	public valueSetControl charLevel;

	public int addLevel;
	public int costLevel;
	/// @endcond

	Conditions.SkillEditConditions m_skillcondition;

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// Cached parent control. OnResetSkillLevel reads its enableDungeonUI flag.
		m_msc = GetComponentInParent<memberStatusControl>();
		// One conditions object per window, used for the skill map lookup and for the error check
		// before applying.
		m_skillcondition = new Conditions.SkillEditConditions(gameDatas.Instance);

		//復帰用データ保存
		StorPosition();
	}
		// 開始時のパラメータ
	void Start()
	{

	}
	

	// 更新
	void Update()
	{
		// A right click, with the left button not held, presses the CloseButton child. This
		// happens only while the window is shown and CoreModal's check passes for this window.
		if(	CoreModal.checkModal(this)
			&& m_isShow)
		{
			if(	Input.GetMouseButton(0) == false
				&& Input.GetMouseButtonDown(1) == true
				&& EventSystem.current != null
			){
				CoreModal.rightClickButtonEvent(gameObject, "CloseButton");
			}
		}
	}
	public void GetSkillData(int n,int m)
	{	
	}

	
	/// <summary>
	/// 初期化
	/// </summary>
	public void InitSkillLevel()
	{
		// Pending changes are discarded before redrawing, so reopening or a reload never carries
		// over an unapplied level.
		addLevel = 0;
		costLevel = 0;
		selectSkill = null;
		if( selectId != -1)
		{
			// drawDatas rebuilds every icon for the character, so any earlier selection is gone.
			// The data panel is hidden and the grid toggles are cleared to match.
			m_skillEditIconPanel.drawDatas(selectId);
			selectSkill = null;
			ShowStatusReset();
			skillImage.sprite = null;
			StarImage.enabled = false;
			m_SkillSetPanel.setPageMoveInit(selectId);
			m_skillEditIconPanel.ResetToggle();
		}
	}

	public void OnResetSkillLevel()
	{
		// Resetting is refused while the dungeon UI is enabled. Otherwise a yes/no dialog passes
		// its answer to ResetSkillLevel.
		if(m_msc.enableDungeonUI == false)
		{
			dialogcontrol.QueueDialog("Reset all skill levels?",
									ResetSkillLevel,
									dialogControl.Mode.YesNo);
		}
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public void ResetSkillLevel(bool b)
	{
		if( b == false ){
			return;
		}

		// Walks all 63 cells of the character's skill map, where -1 marks an empty cell. Each
		// skill's level is refunded one-for-one to skillPoint and then set to 0. For example,
		// skills at levels 3 and 2 return 5 points.
		Conditions.SkillEditConditions.SkillMaps ss = m_skillcondition.GetSkillMaps(selectId);

		for (int i = 0; i < 63; i++ )
		{
			if (ss.matrix[i] != -1)
			{
				SkillDataSet d = gameDatas.Instance.userData.SkillData.Find(a => (a.id == ss.matrix[i]));
				gameDatas.Instance.userData.CharaData[selectId].skillPoint += d.level;
				d.level = 0;
			}
		}
		addLevel = 0;
		costLevel = 0;
		// Status is recomputed from the new levels before redrawing, so the panels refreshed below
		// show the reset values.
		gameDatas.Instance.userData.CharaData[selectId].GetPassiveStatus();
		gameDatas.Instance.userData.CharaData[selectId].SetAllStatus();
		ShowStatus(selectSkill);
		m_skillEditIconPanel.drawDatas(selectId);
		m_SkillSetPanel.setPageMoveInit(selectId);
		DrawUpdateHandler.CallDrawUpdate("unitStatusPanelPrefab");
		DrawUpdateHandler.CallDrawUpdate("memberPanelPrefab");
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public void ClearSkillLevel()
	{
		// Drops the pending change without touching saved data and redraws the preview at the real
		// level.
		addLevel = 0;
		costLevel = 0;
		ShowStatus(selectSkill);
	}

	public void ApplySkillLevel()
	{
		if (selectSkill != null)
		{
			// ErrorCheck receives this control, so it can see selectSkill, addLevel and costLevel.
			// Any non-empty message is shown in a dialog and nothing is committed.
			string ret = m_skillcondition.ErrorCheck(this);
			if (ret != string.Empty)
			{
				dialogcontrol.QueueDialog(ret, null, dialogControl.Mode.Check);
				return;
			}

			// costLevel equals addLevel as set by SetSkillLevel, so one skill point is spent per
			// level. For example, level 2 with addLevel 3 becomes level 5 and skillPoint drops by
			// 3. A zero cost commits nothing.
			if(costLevel != 0)
			{
				gameDatas.Instance.userData.CharaData[selectId].skillPoint -= costLevel;
				selectSkill.level += addLevel;
				addLevel = 0;
				costLevel = 0;
				gameDatas.Instance.userData.CharaData[selectId].GetPassiveStatus();
				gameDatas.Instance.userData.CharaData[selectId].SetAllStatus();
				ShowStatus(selectSkill);
				// drawItems only refreshes icons already on the grid, unlike the full rebuild that
				// drawDatas does in ResetSkillLevel.
				m_skillEditIconPanel.drawItems(selectId);
				m_SkillSetPanel.setPageMoveInit(selectId);
				DrawUpdateHandler.CallDrawUpdate("unitStatusPanelPrefab");
				DrawUpdateHandler.CallDrawUpdate("memberPanelPrefab");
			}
		}
	}

	public void SetSkillLevel(int n)
	{
		if (selectSkill != null)
		{
			
			// A positive n adds n pending levels, capped at maxLevel. At level 4 of 5, adding 3
			// leaves addLevel at 1. Any n of zero or below removes exactly one pending level and
			// never goes under 0.
			if(n > 0)
			{
				addLevel += n;
				if (selectSkill.level + addLevel > selectSkill.maxLevel)
				{
					addLevel = selectSkill.maxLevel - selectSkill.level;
				}

				costLevel = addLevel;
			} else {
				addLevel--;
				if (addLevel < 0)
				{
					addLevel = 0;
				}
				costLevel = addLevel;
			}
		}
		// Runs even with no selection, in which case ShowStatus falls back to ShowStatusReset.
		ShowStatus(selectSkill);
	}

	/// <summary>
	/// リロード時の更新
	/// </summary>
	public void OnDrawUpdate()
	{
		// A reload discards pending levels and rebuilds the grid for the current character.
		InitSkillLevel();
	}

	public void ShowStatus(SkillDataSet sk)
	{
		// A null sk, meaning no selection and no hover, clears the panel instead. For the selected
		// skill, a clone is displayed. A hovered different skill is shown at its stored level.
		if(	sk != null)
		{
			// データ設定
			if( sk.Equals(selectSkill))
			{
				// 変更した結果を表示
				sk = CloneObj.CloneObject(sk);
				// Only the clone gets the pending levels. The stored skill changes only in
				// ApplySkillLevel.
				sk.level += addLevel;
			}
			
			NameText.text = sk.name;
			MemoText.text = sk.comment;
			MemoText.fontSize = 14;

			// 効果の表示
			LevelmText.Set(sk.level);
			// At level 0, power, MP and recast read 0 instead of the calculated values.
			if(sk.level == 0)
			{
				PowerText.Set(0);
				MpText.Set(0);
				RtText.Set(0);
			} else {
				PowerText.Set(sk.culcPower());
				MpText.Set(sk.culcMP());
				RtText.Set(sk.recastBasic);

			}
			LevelText.Set(sk.level, sk.maxLevel);
			SPointText.Set(gameDatas.Instance.userData.CharaData[selectId].skillPoint);
			CPointText.Set(costLevel);
			skillImage.sprite = binaryLoad.Load<Sprite>("skillIcon/" + sk.icon[0] + ".png");
			StarImage.enabled = (sk.classification == (int)SkillDataSet.skillType.limited);

			// All three premise rows are hidden first. Then only entries whose required level is
			// not -1 are shown. sk.premise is indexed into the three-slot arrays, so it is
			// expected to hold at most three entries.
			for (int i = 0; i < 3; i++)
			{
				premise[i].transform.parent.gameObject.SetActive(false);
				
			}

			for (int i = 0; i < sk.premise.Count; i++)
			{
				SkillDataSet d = gameDatas.Instance.userData.SkillData.Find(a => (a.id == sk.premise[i].id));

				if(sk.premise[i].level != -1)
				{
					premise[i].transform.parent.gameObject.SetActive(true);
					premiseLevel[i].Set(sk.premise[i].level);
					premise[i].sprite = binaryLoad.Load<Sprite>("skillIcon/" + d.icon[0] + ".png");
					premiseText[i].text = d.name;
					// The prerequisite name turns red while the owned skill's level is below the
					// required one.
					if(d.level < sk.premise[i].level)
					{
						premiseText[i].color = Color.red;
					} else {
						premiseText[i].color = Color.white;
					}
				}
			}

			charLevel.transform.parent.gameObject.SetActive(false);
			// The character-level requirement row appears only when penLevel is above 0. It is red
			// when penLevel exceeds the selected character's level.
			if(sk.penLevel > 0)
			{
				if(sk.penLevel > gameDatas.Instance.userData.CharaData[selectId].level)
				{
					charLevel.GetComponent<Text>().color = Color.red;
				} else {
					charLevel.GetComponent<Text>().color = Color.white;
				}
				charLevel.transform.parent.gameObject.SetActive(true);
				charLevel.Set(sk.penLevel);
			}
			m_DataPanel.SetActive(true);
		} else {
			ShowStatusReset();
		}
	}

	public void ShowStatusReset()
	{
		// Hides the detail panel but keeps the skill point total visible, with level and cost
		// shown as zero.
		m_DataPanel.SetActive(false);
		LevelText.Set(0, 0);
		SPointText.Set(gameDatas.Instance.userData.CharaData[selectId].skillPoint);
		CPointText.Set(0);
		for (int i = 0; i < 3; i++)
		{
			premise[i].transform.parent.gameObject.SetActive(false);
		}
		charLevel.transform.parent.gameObject.SetActive(false);
	}



	/// <summary>
	/// アイテムボタンクリックイベント呼び出し
	/// </summary>
	/// <param name="ev">ドラッグイベント</param>
	public void OnPointerClickEvent(coreButtonEventData ev)
	{
		// Only a left click that is not part of a drag selects a skill. Selecting discards any
		// pending levels of the previous skill.
		if (ev.eventData.dragging == false && ev.eventData.button == PointerEventData.InputButton.Left)
		{
			selectSkill = ev.selectTarget.GetComponent<skillEditIconHandler>().itemData;
			addLevel = 0;
			costLevel = 0;
			ShowStatus(selectSkill);
		}

	}

	/// <summary>
	/// Enterイベント呼び出し
	/// </summary>
	/// <param name="ev">ドラッグイベント</param>
	public void OnPointerEnterEvent(coreButtonEventData ev)
	{
		// Hover previews another skill, and OnPointerExitEvent switches back to the selected one.
		ShowStatus(ev.selectTarget.GetComponent<skillEditIconHandler>().itemData);

	}


	/// <summary>
	/// Exitイベント呼び出し
	/// </summary>
	/// <param name="ev">ドラッグイベント</param>
	public void OnPointerExitEvent(coreButtonEventData ev)
	{
		ShowStatus(selectSkill);
	}

	/// <summary>
	/// メニュー表示
	/// </summary>
	public void Show()
	{
		// Pairs with CoreModal.restorModal in Hide. OnDrawUpdate then resets pending levels and
		// rebuilds the grid for the current character.
		CoreModal.setModal(this);
		gameObject.SetActive(true);
		OnDrawUpdate();
		m_isShow = true;
		rectTransform.anchoredPosition = new Vector2(-60, 72.5f);
	}

	public void EndShow()
	{
		coreButtonExpander.UnlockEventSystem();
	}

	/// <summary>
	/// メニュー非表示
	/// </summary>
	public void Hide()
	{
		m_isShow = false;
		// Other panels are refreshed by name so they pick up levels and status changed in this
		// window.
		DrawUpdateHandler.CallDrawUpdate("inventoryPanelPrefab");
		DrawUpdateHandler.CallDrawUpdate("unitStatusPanelPrefab");
		DrawUpdateHandler.CallDrawUpdate("memberPanelPrefab");

		EndHide();
		CoreModal.restorModal(this);
	}

	public void EndHide()
	{
		// Restores the position saved by StorPosition in Awake, then destroys the icon instances
		// before deactivating.
		RestorPosition();
		m_skillEditIconPanel.ResetInstanceItem();
		gameObject.SetActive(false);
	}
}
