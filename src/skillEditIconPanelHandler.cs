/*
 * Builds and refreshes a 7-by-9 grid of skill icons for a character, from the skill map that
 * SkillEditConditions returns. drawDatas destroys every icon, sets the tree background, and
 * creates an icon for each non-empty cell whose conditions pass. drawItems only updates icons that
 * already exist, so a cell with no icon stays empty until drawDatas runs again. Each icon joins
 * this object's ToggleGroup and forwards click, enter, exit and end-drag to the coreButtonEvent
 * fields on this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem;


/// <summary>
///  アイテムの表示指定をするスクリプト、このスクリプトを経由してアイテム枠のOn／Offを制御する 
/// </summary>
public class skillEditIconPanelHandler : ComponentsControlBase
{
	/// <summary>
	/// One slot per grid cell, indexed like the skill map's 63-entry matrix. Null means the cell
	/// has no icon.
	/// </summary>
	GameObject[] viewItems	= new GameObject[63];		// インスタンス化置き場(ヘッダーに置いてはいけない)
	public GameObject	viewItem;							// インスタンス元
	[SerializeField]
	ToggleGroup	itemPanel		= null;					// 選択中のアイテムid

	public coreButtonEvent OnClick;
	public coreButtonEvent EndDrag;
	public coreButtonEvent OnEnter;
	public coreButtonEvent OnExit;

	/// <summary>
	/// コンポーネントの参照を削除
	/// </summary>
	public override void ResetControlComponents()
	{
		viewItem		= null;
		itemPanel		= null;

		//  再取得
		SetControlComponents();
	}

	/// <summary>
	/// コンポーネントを取得
	/// </summary>
	public override void SetControlComponents()
	{
		// アイテム枠リストの背景イメージ
		itemPanel		= GetComponent<ToggleGroup>();
		// アイテム枠プレハブ
		viewItem		= CheckAttachPrefab(viewItem, "skillEditIconPrefab");
	}



 	Sprite s_skilltree;

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// Sets the static drag-plane name on coreToggleDrugExpander, which all icons share.
		coreToggleDrugExpander.DrugPlane = "DrugPanel";
	}
		// 開始時のパラメータ
	void Start()
	{
	}

	// 更新
	void Update()
	{

	}

	/// <summary>
	/// トグルで選択中のID初期化
	/// </summary>
	public void ResetToggle()
	{
		itemPanel.SetAllTogglesOff();
	}

	public void drawItems(int id)
	{
		if (id == -1){return;}
		Conditions.SkillEditConditions m_skillcondition = new Conditions.SkillEditConditions(gameDatas.Instance);
		Conditions.SkillEditConditions.SkillMaps ss = m_skillcondition.GetSkillMaps(id);

		for (int i = 0; i < 63; i++)
		{
			if (viewItems[i] != null)
			{
				SkillDataSet d = gameDatas.Instance.userData.SkillData.Find(a => (a.id == ss.matrix[i]));

				viewItems[i].GetComponent<skillEditIconHandler>().DataDraw(d);
				var itemExpander = viewItems[i].GetComponent<coreToggleDrugExpander>();
				// Perk skills cannot be dragged, and every other class can.
				if (d.classification != (int)SkillDataSet.skillType.perk)
				{
					itemExpander.enableDrag = true;
				}
				else {
					itemExpander.enableDrag = false;
				}
			}
		}

	}


	public void drawDatas(int id)
	{
		if (id == -1) {return;}
		itemPanel.SetAllTogglesOff();

		Conditions.SkillEditConditions m_skillcondition		= new Conditions.SkillEditConditions(gameDatas.Instance);
		Conditions.SkillEditConditions.SkillMaps ss			= m_skillcondition.GetSkillMaps(id);
		GetComponent<Image>().overrideSprite					= binaryLoad.Load<Sprite>("skilltree/" + ss.file + ".png");
		ResetInstanceItem();

		for (int i = 0; i < 63; i++)
		{
			if ( ss.matrix[i] != -1 )
			{
				SkillDataSet d = gameDatas.Instance.userData.SkillData.Find(a => ( a.id == ss.matrix[i] ));
				// A cell whose conditions fail gets no icon, leaving a gap at that position.
				if (m_skillcondition.GetConditions(d.id) == true)
				{
					SetInstanceItem(i);
					viewItems[i].GetComponent<skillEditIconHandler>().DataDraw(d);
					var itemExpander		= viewItems[i].GetComponent<coreToggleDrugExpander>();
					if(d.classification != (int)SkillDataSet.skillType.perk)
					{
						itemExpander.enableDrag = true;
					} else {
						itemExpander.enableDrag = false;
					}
				}
			}
		}
	}

	public void ResetInstanceItem()
	{
		for (int i = 0; i < 63; i++)
		{
			if (viewItems[i] != null)
			{
				Destroy(viewItems[i]);
			}
			// Every slot is nulled, since Destroy does not clear the array reference.
			viewItems[i] = null;
		}
	}
	public void SetInstanceItem(int i)
	{
		viewItems[i] = (GameObject)Instantiate(viewItem);
		viewItems[i].transform.SetParent(gameObject.transform);
		viewItems[i].transform.localScale = Vector3.one;

		viewItems[i].name = "skill" + i.ToString();
		// The cell index maps to column i % 7 and row i / 7, with cells 110 wide and 40 tall. For
		// example, i = 10 gives column 3, row 1 and position (332, -42).
		int x = i % 7;
		int y = (int)(i / 7);

		viewItems[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(2 + 110 * x, -2 - 40 * y);
		viewItems[i].GetComponent<Toggle>().group = GetComponent<ToggleGroup>();
		coreToggleExpander expander = viewItems[i].GetComponent<coreToggleExpander>();

		expander.enableClick = true;
		expander.enableEnter = true;
		expander.enableExit = true;
		expander.SetClick(OnClick);
		expander.SetEnter(OnEnter);
		expander.SetExit(OnExit);

		coreToggleDrugExpander itemExpander = viewItems[i].GetComponent<coreToggleDrugExpander>();
		itemExpander.SetEndDrag(EndDrag);

	}
}
