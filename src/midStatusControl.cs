/*
 * Drives a slide-in status panel for one character: it resolves dozens of child widgets by path,
 * fills them from the selected CharaDataSet, and builds a draggable view for each filled equipment
 * slot out of eight. Show turns the panel on, makes it the modal and slides it in, or only redraws
 * it if it is already open. Hide slides it out and turns it off once the tween time has passed.
 * updateStatus is the main redraw, and it runs after equipment changes made by drag-and-drop, the
 * reject button or Equip; each of these also asks the member and inventory panels to redraw. Input
 * is gated by m_isShow, canvasGroup.blocksRaycasts and enableItemExchange, so these flags must
 * stay in step with the show and hide sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

using CoreSystem;

public class midStatusControl : ComponentsControlBase, IDrawUpdateHandler
{
	private memberStatusControl m_msc;
	[SerializeField]
	private GameObject viewItem;
	/// <summary>
	/// One instantiated slot view per equipment slot, indexed 0 to 7 by slot; an entry is null
	/// while its slot is empty or not drawn.
	/// </summary>
	private GameObject[] viewItems = new GameObject[8];

	/// <summary>
	/// Sets whether equipped items may be dragged out to the inventory; OnEndDrag ignores drops
	/// while it is false.
	/// </summary>
	public bool enableItemExchange = true;

	public CharaDataSet selectChar;

	public int testz;

	public RawImage unitImage;

	[SerializeField]
	private Text midStatusA_name;
	[SerializeField]
	private valueControl midStatusA_lv;
	[SerializeField]
	private Text midStatusA_job;
	[SerializeField]
	private valueControl m_unitReliance;
	[SerializeField]
	private valueBarControl midStatusA_expImage;
	[SerializeField]
	private valueBarControl midStatusA_hpImage;
	[SerializeField]
	private valueBarControl midStatusA_mpImage;
	[SerializeField]
	private valueSpControl midStatusA_spImage;


	[SerializeField]
	private valueControl midStatusA_skp;
	[SerializeField]
	private valueStaControl midStatusA_pow;
	[SerializeField]
	private valueStaControl midStatusA_def;
	[SerializeField]
	private valueStaControl midStatusA_agi;
	[SerializeField]
	private valueStaControl midStatusA_tec;
	[SerializeField]
	private valueStaControl midStatusA_mag;
	[SerializeField]
	private valueStaControl midStatusA_res;


	[SerializeField]
	private valueControl midStatusA_atk0;
	[SerializeField]
	private valueControl midStatusA_atk1;
	[SerializeField]
	private valueControl midStatusA_atk2;
	[SerializeField]
	private valueControl midStatusA_mag0;
	[SerializeField]
	private valueControl midStatusA_mag1;
	[SerializeField]
	private valueControl midStatusA_mag2;
	[SerializeField]
	private valueControl midStatusA_crit;

	[SerializeField]
	private valueControl midStatusA_dfp0;
	[SerializeField]
	private valueControl midStatusA_dfp1;
	[SerializeField]
	private valueControl midStatusA_dfp2;
	[SerializeField]
	private valueControl midStatusA_avoi;
	[SerializeField]
	private valueControl midStatusA_mdf0;
	[SerializeField]
	private valueControl midStatusA_mdf1;
	[SerializeField]
	private valueControl midStatusA_mdf2;
	[SerializeField]
	private valueControl midStatusA_resi;
	[SerializeField]
	private valueControl midStatusA_sped;
	
	/// <summary>
	/// Index i is resolved from the path suffix "res{i%4}{i/4}", so index 5 is "midStatusA_res11";
	/// the twelve entries form a four-column grid stored column by column.
	/// </summary>
	[SerializeField]
	private valueClassControl[] midStatusA_ress = new valueClassControl[12];
	/// <summary>
	/// Index i is resolved from "tag{i%6}{i/6}", so index 7 is "midStatusA_tag11"; entries 0–5 show
	/// the raid values and 6–11 show resist[0..5].
	/// </summary>
	[SerializeField]
	private valueClassControl[] midStatusA_tags = new valueClassControl[12];

	/// <summary>
	/// The redraw loops index 0 to 11 directly rather than using Length, so these arrays must keep
	/// at least 12 entries.
	/// </summary>
	[SerializeField]
	private Image[] m_buffImage = new Image[12];
	[SerializeField]
	private Image[] m_debuffImage = new Image[12];
	
	public Button sklButton;
	public Button excButton;
	
	private RectTransform m_rectObj;
	private IEnumerator panelmove;
	
	private PanelEasingMove panelEasingMove;

	/// <summary>
	/// Flat x,y pairs of anchored positions, one pair per slot: slot i uses entries 2i and 2i+1, so
	/// slot 3 sits at (660, 307). The array must hold 16 values for the 8 slots.
	/// </summary>
	private float[] viewItemPos = new float[]{
		540,372,
		540,307,
		690,432,
		660,307,
		725,277,
		660,182,
		725,182,
		725,117,
	};

	/// <summary>
	/// Pushes the flag to the slot views that already exist; views created later get it in
	/// SetInstanceItem.
	/// </summary>
	public void SetEnableItemExchange(bool b)
	{
		enableItemExchange = b;
		for (int i = 0; i < 8; i++)
			if (viewItems[i] != null)
				viewItems[i].GetComponent<coreDrugExpander>().enableDrag = enableItemExchange;
	}

	/// <summary>
	/// Clears the stored references, then calls SetControlComponents, so each reference it cleared
	/// goes to CheckComponents as null along with its child path.
	/// </summary>
	public override void ResetControlComponents()
	{
		unitImage = null;
		
		midStatusA_name = null;
		midStatusA_lv = null;
		midStatusA_job = null;
		midStatusA_expImage = null;
		midStatusA_hpImage = null;
		midStatusA_mpImage = null;
		midStatusA_spImage = null;
		midStatusA_skp = null;
		midStatusA_pow = null;
		midStatusA_def = null;
		midStatusA_agi = null;
		midStatusA_tec = null;
		midStatusA_mag = null;
		midStatusA_res = null;

		midStatusA_atk0 = null;
		midStatusA_atk1 = null;
		midStatusA_atk2 = null;
		midStatusA_mag0 = null;
		midStatusA_mag1 = null;
		midStatusA_mag2 = null;
		midStatusA_crit = null;

		midStatusA_dfp0 = null;
		midStatusA_dfp1 = null;
		midStatusA_dfp2 = null;
		midStatusA_avoi = null;
		midStatusA_mdf0 = null;
		midStatusA_mdf1 = null;
		midStatusA_mdf2 = null;
		midStatusA_resi = null;
		midStatusA_sped = null;

		viewItem = null;
			
		for (int i = 0; i < 12; i++)
		{
			midStatusA_ress[i] = null;
		}
		for (int i = 0; i < 12; i++)
		{
			midStatusA_tags[i] = null;
		}
		for (int i = 0; i < m_buffImage.Length; i++)
		{
			m_buffImage[i] = null;
		}
		for (int i = 0; i < m_debuffImage.Length; i++)
		{
			m_debuffImage[i] = null;
		}
		sklButton = null;
		excButton = null;
		
		SetControlComponents();
	}
	
	/// <summary>
	/// Binds each widget field to the child at the given path under this panel, and the item prefab
	/// to "ItemPrefab". The buff and debuff images follow the numbered names "buffImage0",
	/// "buffImage1" and so on, up to the array length.
	/// </summary>
	public override void SetControlComponents()
	{
		unitImage = CheckComponents<RawImage>(unitImage, "unitImage");
		
		midStatusA_name = CheckComponents<Text>(midStatusA_name, "dataPanel/unitName");
		midStatusA_lv = CheckComponents<valueControl>(midStatusA_lv, "dataPanel/unitLevel");
		midStatusA_job = CheckComponents<Text>(midStatusA_job, "dataPanel/unitJob");
		m_unitReliance = CheckComponents<valueControl>(m_unitReliance, "dataPanel/unitReliance");
		midStatusA_expImage = CheckComponents<valueBarControl>(midStatusA_expImage, "dataPanel/expImage");
		midStatusA_hpImage = CheckComponents<valueBarControl>(midStatusA_hpImage, "dataPanel/hpImage");
		midStatusA_mpImage = CheckComponents<valueBarControl>(midStatusA_mpImage, "dataPanel/mpImage");
		midStatusA_spImage = CheckComponents<valueSpControl>(midStatusA_spImage, "dataPanel/spImage");
		midStatusA_skp = CheckComponents<valueControl>(midStatusA_skp, "dataPanel/Skp");
		midStatusA_pow = CheckComponents<valueStaControl>(midStatusA_pow, "dataPanel/Pow");
		midStatusA_def = CheckComponents<valueStaControl>(midStatusA_def, "dataPanel/Def");
		midStatusA_agi = CheckComponents<valueStaControl>(midStatusA_agi, "dataPanel/Agi");
		midStatusA_tec = CheckComponents<valueStaControl>(midStatusA_tec, "dataPanel/Tec");
		midStatusA_mag = CheckComponents<valueStaControl>(midStatusA_mag, "dataPanel/Mag");
		midStatusA_res = CheckComponents<valueStaControl>(midStatusA_res, "dataPanel/Res");

		midStatusA_atk0 = CheckComponents<valueControl>(midStatusA_atk0, "dataPanel/midStatusA_atk0");
		midStatusA_atk1 = CheckComponents<valueControl>(midStatusA_atk1, "dataPanel/midStatusA_atk1");
		midStatusA_atk2 = CheckComponents<valueControl>(midStatusA_atk2, "dataPanel/midStatusA_atk2");
		midStatusA_mag0 = CheckComponents<valueControl>(midStatusA_mag0, "dataPanel/midStatusA_mag0");
		midStatusA_mag1 = CheckComponents<valueControl>(midStatusA_mag1, "dataPanel/midStatusA_mag1");
		midStatusA_mag2 = CheckComponents<valueControl>(midStatusA_mag2, "dataPanel/midStatusA_mag2");
		midStatusA_crit = CheckComponents<valueControl>(midStatusA_crit, "dataPanel/midStatusA_cle");

		midStatusA_dfp0 = CheckComponents<valueControl>(midStatusA_dfp0, "dataPanel/midStatusA_dfp0");
		midStatusA_dfp1 = CheckComponents<valueControl>(midStatusA_dfp1, "dataPanel/midStatusA_dfp1");
		midStatusA_dfp2 = CheckComponents<valueControl>(midStatusA_dfp2, "dataPanel/midStatusA_dfp2");
		midStatusA_avoi = CheckComponents<valueControl>(midStatusA_avoi, "dataPanel/midStatusA_avd");
		midStatusA_mdf0 = CheckComponents<valueControl>(midStatusA_mdf0, "dataPanel/midStatusA_mdf0");
		midStatusA_mdf1 = CheckComponents<valueControl>(midStatusA_mdf1, "dataPanel/midStatusA_mdf1");
		midStatusA_mdf2 = CheckComponents<valueControl>(midStatusA_mdf2, "dataPanel/midStatusA_mdf2");
		midStatusA_resi = CheckComponents<valueControl>(midStatusA_resi, "dataPanel/midStatusA_mdd");
		midStatusA_sped = CheckComponents<valueControl>(midStatusA_sped, "dataPanel/midStatusA_spd");
		
		viewItem = CheckAttachPrefab(viewItem, "ItemPrefab");
		
		midStatusA_ress[0] = CheckComponents<valueClassControl>(midStatusA_ress[0], "dataPanel/midStatusA_res00");
		midStatusA_ress[1] = CheckComponents<valueClassControl>(midStatusA_ress[1], "dataPanel/midStatusA_res10");
		midStatusA_ress[2] = CheckComponents<valueClassControl>(midStatusA_ress[2], "dataPanel/midStatusA_res20");
		midStatusA_ress[3] = CheckComponents<valueClassControl>(midStatusA_ress[3], "dataPanel/midStatusA_res30");
		midStatusA_ress[4] = CheckComponents<valueClassControl>(midStatusA_ress[4], "dataPanel/midStatusA_res01");
		midStatusA_ress[5] = CheckComponents<valueClassControl>(midStatusA_ress[5], "dataPanel/midStatusA_res11");
		midStatusA_ress[6] = CheckComponents<valueClassControl>(midStatusA_ress[6], "dataPanel/midStatusA_res21");
		midStatusA_ress[7] = CheckComponents<valueClassControl>(midStatusA_ress[7], "dataPanel/midStatusA_res31");
		midStatusA_ress[8] = CheckComponents<valueClassControl>(midStatusA_ress[8], "dataPanel/midStatusA_res02");
		midStatusA_ress[9] = CheckComponents<valueClassControl>(midStatusA_ress[9], "dataPanel/midStatusA_res12");
		midStatusA_ress[10] = CheckComponents<valueClassControl>(midStatusA_ress[10], "dataPanel/midStatusA_res22");
		midStatusA_ress[11] = CheckComponents<valueClassControl>(midStatusA_ress[11], "dataPanel/midStatusA_res32");
		
		midStatusA_tags[0] = CheckComponents<valueClassControl>(midStatusA_tags[0], "dataPanel/midStatusA_tag00");
		midStatusA_tags[1] = CheckComponents<valueClassControl>(midStatusA_tags[1], "dataPanel/midStatusA_tag10");
		midStatusA_tags[2] = CheckComponents<valueClassControl>(midStatusA_tags[2], "dataPanel/midStatusA_tag20");
		midStatusA_tags[3] = CheckComponents<valueClassControl>(midStatusA_tags[3], "dataPanel/midStatusA_tag30");
		midStatusA_tags[4] = CheckComponents<valueClassControl>(midStatusA_tags[4], "dataPanel/midStatusA_tag40");
		midStatusA_tags[5] = CheckComponents<valueClassControl>(midStatusA_tags[5], "dataPanel/midStatusA_tag50");
		midStatusA_tags[6] = CheckComponents<valueClassControl>(midStatusA_tags[6], "dataPanel/midStatusA_tag01");
		midStatusA_tags[7] = CheckComponents<valueClassControl>(midStatusA_tags[7], "dataPanel/midStatusA_tag11");
		midStatusA_tags[8] = CheckComponents<valueClassControl>(midStatusA_tags[8], "dataPanel/midStatusA_tag21");
		midStatusA_tags[9] = CheckComponents<valueClassControl>(midStatusA_tags[9], "dataPanel/midStatusA_tag31");
		midStatusA_tags[10] = CheckComponents<valueClassControl>(midStatusA_tags[10], "dataPanel/midStatusA_tag41");
		midStatusA_tags[11] = CheckComponents<valueClassControl>(midStatusA_tags[11], "dataPanel/midStatusA_tag51");
		
		for (int i = 0 ; i < m_buffImage.Length ; ++i)
		{
			m_buffImage[i] = CheckComponents<Image>(m_buffImage[i], "dataPanel/buffImage" + i);
		}
		
		for (int i = 0 ; i < m_debuffImage.Length ; ++i)
		{
			m_debuffImage[i] = CheckComponents<Image>(m_debuffImage[i], "dataPanel/debuffImage" + i);
		}
		
		sklButton = CheckComponents<Button>(sklButton, "sklButton");
		excButton = CheckComponents<Button>(excButton, "excButton");
	}

	/// <summary>
	/// The panel starts hidden, inactive and not taking raycasts, so Show must activate it before
	/// anything appears. m_msc must come from a parent memberStatusControl, because Update reads it
	/// every frame.
	/// </summary>
	void Awake ()
	{
		m_isShow = false;
		m_msc = GetComponentInParent<memberStatusControl>();
		panelEasingMove = GetComponent<PanelEasingMove>();
		
		// m_rectObj stays null if unitImage is not assigned by Awake, and setSelects calls DOKill
		// on it.
		if(unitImage != null)
		{
			m_rectObj = unitImage.GetComponent<RectTransform>();
		}
		
		canvasGroup.blocksRaycasts = false;
		gameObject.SetActive (false);
	}
	
	void OnEnable()
	{
	}

	void Start ()
	{
	}

	void Update ()
	{
		// The close shortcut fires only when every nested condition holds: the parent is not
		// mid-motion, the panel takes raycasts, CoreModal.checkModal passes for this panel, it is
		// shown, and the left button is not held. Then a right click or either Shift key acts as a
		// close request.
		if (!m_msc.isMotion)
		if (canvasGroup.blocksRaycasts)
		if (CoreModal.checkModal(this))
		if (m_isShow)
		if (!Input.GetMouseButton(0))
		if (Input.GetMouseButtonDown(1) ||
			Input.GetKeyDown(KeyCode.LeftShift) ||
			Input.GetKeyDown(KeyCode.RightShift))
		{
			if (UnityEngine.EventSystems.EventSystem.current != null)
			{
				// Setting isMotion on the parent makes the first check above fail on later frames,
				// so holding the key cannot trigger the close more than once while the parent's
				// flag stays set.
				m_msc.isMotion = true;

				// In dungeon mode the close is routed as a click on the side menu's home button.
				// Otherwise it goes to this panel's own "HideButton" child.
				if (enableDungeonUI)
					CoreModal.rightClickButtonEvent("statusCanvasMain/SideMenuPanel/ButtonPanel/Dun/home_Button");
				else
					CoreModal.rightClickButtonEvent(gameObject, "HideButton");
				// Closes an open item-info popup, found by its object name, so it does not stay on
				// screen after the panel leaves.
				var iiv = GameObject.Find("ItemInfoPrefab");
				if (iiv != null)
					iiv.GetComponent<itemInfoView>().Hide();
			}
		}
	}

	public CallBakEndEvent OnEndEvent;
	
	public void SetEndEvent(CallBakEndEvent om)
	{
		OnEndEvent = om;
	}
	
	public bool enableDungeonUI = false;
	
	/// <summary>
	/// Always returns eight entries in slot order, with null for empty slots, so callers must skip
	/// nulls.
	/// </summary>
	public List<GameObject> GetDropTarget ()
	{
		List<GameObject> r = new List<GameObject>();
		
		for (var i = 0; i < 8 ; i++)
		{
			r.Add(viewItems[i]);
		}
		
		return r;
	}

	/// <summary>
	/// Does nothing when no character is selected. This matters during HideMotion, which clears
	/// selectChar while m_isShow is still true. Every field is pushed through Check or CheckText,
	/// then the equipment slot views are rebuilt from scratch.
	/// </summary>
	public void updateStatus()
	{
		if(selectChar == null)
		{
			return;
		}

		// Level, exp, HP/MP/SP and base stats come from this view snapshot. Skill points,
		// reliance, rise/fall and the derived combat values are read from selectChar itself.
		var now = selectChar.GetViewStatus();
		valueControl.CheckText(midStatusA_name, selectChar.name);
		midStatusA_lv.Check(now.level);
		valueControl.CheckText(midStatusA_job, selectChar.job);
		// Set after the text is written so that long job names run past the box instead of
		// wrapping.
		midStatusA_job.horizontalOverflow = HorizontalWrapMode.Overflow;
		m_unitReliance.Check(selectChar.reliance.level);
		midStatusA_expImage.Check(now.viewExp, now.nextLevel);
		midStatusA_hpImage.Check(now.status.hp.now, now.status.hp.max);
		midStatusA_mpImage.Check(now.status.mp.now, now.status.mp.max);
		midStatusA_spImage.Check(now.sp.now, now.sp.max);
		midStatusA_skp.Check(selectChar.skillPoint);
		midStatusA_pow.Check(now.status.pow);
		midStatusA_def.Check(now.status.def);
		midStatusA_agi.Check(now.status.agi);
		midStatusA_tec.Check(now.status.tec);
		midStatusA_mag.Check(now.status.mnd);
		midStatusA_res.Check(now.status.she);
		// The secondary figure for each base stat is its rise minus its fall, read at data indices
		// 2 to 7 in the order pow, def, agi, tec, mnd, she. For example, rise 5 and fall 2 show 3,
		// and rise 0 and fall 4 show -4.
		midStatusA_pow.Check2(selectChar.rise.data[2].power-selectChar.fall.data[2].power);
		midStatusA_def.Check2(selectChar.rise.data[3].power-selectChar.fall.data[3].power);
		midStatusA_agi.Check2(selectChar.rise.data[4].power-selectChar.fall.data[4].power);
		midStatusA_tec.Check2(selectChar.rise.data[5].power-selectChar.fall.data[5].power);
		midStatusA_mag.Check2(selectChar.rise.data[6].power-selectChar.fall.data[6].power);
		midStatusA_res.Check2(selectChar.rise.data[7].power-selectChar.fall.data[7].power);

		midStatusA_atk0.Check(selectChar.StatusViewPhysicalAttack());
		midStatusA_atk1.Check(selectChar.StatusViewPhysicalHit());
		midStatusA_atk2.Check(selectChar.StatusViewPhysicalLimit());
		midStatusA_mag0.Check(selectChar.StatusViewMagicalAttack());
		midStatusA_mag1.Check(selectChar.StatusViewMagicalAccuracy());
		midStatusA_mag2.Check(selectChar.StatusViewMagicalLimit());
		midStatusA_crit.Check(selectChar.StatusViewCritical());

		midStatusA_dfp0.Check(selectChar.StatusViewPhysicalDefense());
		midStatusA_dfp1.Check(selectChar.StatusViewPhysicalBlock());
		midStatusA_dfp2.Check(selectChar.StatusViewPhysicalReduction());
		midStatusA_avoi.Check(selectChar.StatusViewPhysicalAvoid());
		midStatusA_mdf0.Check(selectChar.StatusViewMagicalDefense());
		midStatusA_mdf1.Check(selectChar.StatusViewMagicalBlock());
		midStatusA_mdf2.Check(selectChar.StatusViewMagicalReduction());
		midStatusA_resi.Check(selectChar.StatusViewResistance());
		// Caps the bonus from GetMstoneEffect(51) at 50. With a base speed of 100, an effect of 30
		// gives 130, while an effect of 80 gives 150.
		midStatusA_sped.Check(selectChar.GetMstoneEffect(51) <= 50f ?
		                      selectChar.StatusViewActionSpeed() + selectChar.GetMstoneEffect(51) :
		                      selectChar.StatusViewActionSpeed() + 50d);

		// Each shown value is the character's own figure plus the matching GetMstoneEffect result
		// times 100. For example, raid 20 plus an effect of 0.15 gives 35.
		midStatusA_tags[0].Check(selectChar.raid[0] + selectChar.GetMstoneEffect(0) * 100);
		midStatusA_tags[1].Check(selectChar.raid[1] + selectChar.GetMstoneEffect(1) * 100);
		midStatusA_tags[2].Check(selectChar.raid[2] + selectChar.GetMstoneEffect(2) * 100);
		midStatusA_tags[3].Check(selectChar.raid[3] + selectChar.GetMstoneEffect(3) * 100);
		midStatusA_tags[4].Check(selectChar.raid[4] + selectChar.GetMstoneEffect(4) * 100);
		midStatusA_tags[5].Check(selectChar.raid[5] + selectChar.GetMstoneEffect(5) * 100);
		midStatusA_tags[6].Check(selectChar.resist[0] + selectChar.GetMstoneEffect(16) * 100);
		midStatusA_tags[7].Check(selectChar.resist[1] + selectChar.GetMstoneEffect(17) * 100);
		midStatusA_tags[8].Check(selectChar.resist[2] + selectChar.GetMstoneEffect(18) * 100);
		midStatusA_tags[9].Check(selectChar.resist[3] + selectChar.GetMstoneEffect(19) * 100);
		midStatusA_tags[10].Check(selectChar.resist[4] + selectChar.GetMstoneEffect(20) * 100);
		midStatusA_tags[11].Check(selectChar.resist[5] + selectChar.GetMstoneEffect(21) * 100);

		// The effect index paired with each resist entry is not sequential (32, 38, 43, 33…), so
		// keep these pairs together when reordering slots.
		midStatusA_ress[0].Check(selectChar.resist[6] + selectChar.GetMstoneEffect(32) * 100);
		midStatusA_ress[1].Check(selectChar.resist[7] + selectChar.GetMstoneEffect(38) * 100);
		midStatusA_ress[2].Check(selectChar.resist[8] + selectChar.GetMstoneEffect(43) * 100);
		midStatusA_ress[3].Check(selectChar.resist[9] + selectChar.GetMstoneEffect(33) * 100);
		midStatusA_ress[4].Check(selectChar.resist[10] + selectChar.GetMstoneEffect(35) * 100);
		midStatusA_ress[5].Check(selectChar.resist[11] + selectChar.GetMstoneEffect(39) * 100);
		midStatusA_ress[6].Check(selectChar.resist[12] + selectChar.GetMstoneEffect(34) * 100);
		midStatusA_ress[7].Check(selectChar.resist[13] + selectChar.GetMstoneEffect(36) * 100);
		midStatusA_ress[8].Check(selectChar.resist[14] + selectChar.GetMstoneEffect(37) * 100);
		midStatusA_ress[9].Check(selectChar.resist[15] + selectChar.GetMstoneEffect(42) * 100);
		midStatusA_ress[10].Check(selectChar.resist[16] + selectChar.GetMstoneEffect(41) * 100);
		midStatusA_ress[11].Check(selectChar.resist[17] + selectChar.GetMstoneEffect(40) * 100);

		// Every icon is hidden first and re-enabled only for entries that exist and have a panel
		// name. Entries past the twelfth are never shown, and a stale icon cannot survive when the
		// list shrinks.
		for (int i = 0 ; i < 12 ; ++i)
		{
			m_buffImage[i].enabled = false;
			
			if (i < selectChar.buff.data.Count)
			{
				string name = selectChar.buff.data[i].getPanelName();
				if (name != null)
				{
					m_buffImage[i].sprite = binaryLoad.Load<Sprite>("skillIcon/" + name + ".png");
					m_buffImage[i].enabled = true;
				}
			}
		}
		
		for (int i = 0 ; i < 12 ; ++i)
		{
			m_debuffImage[i].enabled = false;
			
			if (i < selectChar.debuff.data.Count)
			{
				string name = selectChar.debuff.data[i].getPanelName();
				if (name != null)
				{
					m_debuffImage[i].sprite = binaryLoad.Load<Sprite>("skillIcon/" + name + ".png");
					m_debuffImage[i].enabled = true;
				}
			}
		}

		// The face texture is loaded from "memberface/" plus the second image entry, so image must
		// have at least two elements.
		unitImage.texture = binaryLoad.Load<Texture2D>("memberface/" + selectChar.image[1] + ".png");

		// Old slot views are destroyed before new ones are made, so each redraw starts from empty
		// slots.
		ResetInstanceItem();
		for (var i = 0; i < 8; i++)
		{
			// A slot is drawn only if it holds a non-empty id and that id also exists in the
			// user's item list; otherwise the slot stays empty.
			if (selectChar.equip[i] != null && selectChar.equip[i].id != string.Empty)
			{
				var item = gameDatas.Instance.userData.userItem.Find(a=>a.id == selectChar.equip[i].id);
				if (item != null)
				{
					SetInstanceItem(i);
					viewItems[i].GetComponent<itemCView>().DataDraw(item);
				}
			}
		}
	}

	/// <summary>
	/// Wipes every widget through clearStatus, then writes values with Set instead of Check. There
	/// is no null guard here, so selectChar must be set first.
	/// </summary>
	public void updateStatus1()
	{
		clearStatus();

		var now = selectChar.GetViewStatus();

		midStatusA_name.text = selectChar.name;
		midStatusA_lv.Set(now.level);
		midStatusA_job.text = selectChar.job;
		midStatusA_expImage.Set(now.viewExp, now.nextLevel);
		midStatusA_hpImage.Set(now.status.hp.now, now.status.hp.max);
		midStatusA_mpImage.Set(now.status.mp.now, now.status.mp.max);
		midStatusA_spImage.Set(now.sp.now, now.sp.max);
		midStatusA_skp.Set(selectChar.skillPoint);
		midStatusA_pow.Set(now.status.pow);
		midStatusA_def.Set(now.status.def);
		midStatusA_agi.Set(now.status.agi);
		midStatusA_tec.Set(now.status.tec);
		midStatusA_mag.Set(now.status.mnd);
		midStatusA_res.Set(now.status.she);

		midStatusA_atk0.Set(selectChar.StatusViewPhysicalAttack());
		midStatusA_atk1.Set(selectChar.StatusViewPhysicalHit());
		midStatusA_atk2.Set(selectChar.StatusViewPhysicalLimit());
		midStatusA_mag0.Set(selectChar.StatusViewMagicalAttack());
		midStatusA_mag1.Set(selectChar.StatusViewMagicalAccuracy());
		midStatusA_mag2.Set(selectChar.StatusViewMagicalLimit());
		midStatusA_crit.Set(selectChar.StatusViewCritical());

		midStatusA_dfp0.Set(selectChar.StatusViewPhysicalDefense());
		midStatusA_dfp1.Set(selectChar.StatusViewPhysicalBlock());
		midStatusA_dfp2.Set(selectChar.StatusViewPhysicalReduction());
		midStatusA_avoi.Set(selectChar.StatusViewPhysicalAvoid());
		midStatusA_mdf0.Set(selectChar.StatusViewMagicalDefense());
		midStatusA_mdf1.Set(selectChar.StatusViewMagicalBlock());
		midStatusA_mdf2.Set(selectChar.StatusViewMagicalReduction());
		midStatusA_resi.Set(selectChar.StatusViewResistance());
		// The same cap at 50 as in updateStatus, written as a negated comparison.
		midStatusA_sped.Set(!(selectChar.GetMstoneEffect(51) > 50f) ?
		                    selectChar.StatusViewActionSpeed() + selectChar.GetMstoneEffect(51) :
		                    selectChar.StatusViewActionSpeed() + 50d);

		midStatusA_tags[0].Set(selectChar.raid[0] + selectChar.GetMstoneEffect(0) * 100);
		midStatusA_tags[1].Set(selectChar.raid[1] + selectChar.GetMstoneEffect(1) * 100);
		midStatusA_tags[2].Set(selectChar.raid[2] + selectChar.GetMstoneEffect(2) * 100);
		midStatusA_tags[3].Set(selectChar.raid[3] + selectChar.GetMstoneEffect(3) * 100);
		midStatusA_tags[4].Set(selectChar.raid[4] + selectChar.GetMstoneEffect(4) * 100);
		midStatusA_tags[5].Set(selectChar.raid[5] + selectChar.GetMstoneEffect(5) * 100);
		midStatusA_tags[6].Set(selectChar.resist[0] + selectChar.GetMstoneEffect(16) * 100);
		midStatusA_tags[7].Set(selectChar.resist[1] + selectChar.GetMstoneEffect(17) * 100);
		midStatusA_tags[8].Set(selectChar.resist[2] + selectChar.GetMstoneEffect(18) * 100);
		midStatusA_tags[9].Set(selectChar.resist[3] + selectChar.GetMstoneEffect(19) * 100);
		midStatusA_tags[10].Set(selectChar.resist[4] + selectChar.GetMstoneEffect(20) * 100);
		midStatusA_tags[11].Set(selectChar.resist[5] + selectChar.GetMstoneEffect(21) * 100);

		midStatusA_ress[0].Set(selectChar.resist[6] + selectChar.GetMstoneEffect(32) * 100);
		midStatusA_ress[1].Set(selectChar.resist[7] + selectChar.GetMstoneEffect(38) * 100);
		midStatusA_ress[2].Set(selectChar.resist[8] + selectChar.GetMstoneEffect(43) * 100);
		midStatusA_ress[3].Set(selectChar.resist[9] + selectChar.GetMstoneEffect(33) * 100);
		midStatusA_ress[4].Set(selectChar.resist[10] + selectChar.GetMstoneEffect(35) * 100);
		midStatusA_ress[5].Set(selectChar.resist[11] + selectChar.GetMstoneEffect(39) * 100);
		midStatusA_ress[6].Set(selectChar.resist[12] + selectChar.GetMstoneEffect(34) * 100);
		midStatusA_ress[7].Set(selectChar.resist[13] + selectChar.GetMstoneEffect(36) * 100);
		midStatusA_ress[8].Set(selectChar.resist[14] + selectChar.GetMstoneEffect(37) * 100);
		midStatusA_ress[9].Set(selectChar.resist[15] + selectChar.GetMstoneEffect(42) * 100);
		midStatusA_ress[10].Set(selectChar.resist[16] + selectChar.GetMstoneEffect(41) * 100);
		midStatusA_ress[11].Set(selectChar.resist[17] + selectChar.GetMstoneEffect(40) * 100);

		for (int i = 0 ; i < 12 ; ++i)
		{
			m_buffImage[i].enabled = false;
			
			if (i < selectChar.buff.data.Count)
			{
				string name = selectChar.buff.data[i].getPanelName();
				if (name != null)
				{
					m_buffImage[i].sprite = binaryLoad.Load<Sprite>("skillIcon/" + name + ".png");
					m_buffImage[i].enabled = true;
				}
			}
		}
		
		for (int i = 0 ; i < 12 ; ++i)
		{
			m_debuffImage[i].enabled = false;
			
			if (i < selectChar.debuff.data.Count)
			{
				string name = selectChar.debuff.data[i].getPanelName();
				if (name != null)
				{
					m_debuffImage[i].sprite = binaryLoad.Load<Sprite>("skillIcon/" + name + ".png");
					m_debuffImage[i].enabled = true;
				}
			}
		}

		unitImage.texture = binaryLoad.Load<Texture2D>("memberface/" + selectChar.image[1] + ".png");
		
		ResetInstanceItem();
		for (var i = 0; i < 8; i++)
		{
			if (selectChar.equip[i] != null && selectChar.equip[i].id != string.Empty)
			{
				var item = gameDatas.Instance.userData.userItem.Find(a=>a.id == selectChar.equip[i].id);
				if (item != null)
				{
					SetInstanceItem(i);
					viewItems[i].GetComponent<itemCView>().DataDraw(item);
				}
			}
		}
	}
	
	/// <summary>
	/// Resets each widget it covers to its empty state and destroys all slot views. The bar widgets
	/// use ValueResetMax while the plain values use ValueReset.
	/// </summary>
	public void clearStatus()
	{
		midStatusA_name.text = string.Empty;
		midStatusA_lv.ValueReset();
		midStatusA_job.text = string.Empty;
		midStatusA_expImage.ValueResetMax();
		midStatusA_hpImage.ValueResetMax();
		midStatusA_mpImage.ValueResetMax();
		midStatusA_spImage.ValueResetMax();
		midStatusA_skp.ValueReset();
		midStatusA_pow.ValueReset();
		midStatusA_def.ValueReset();
		midStatusA_agi.ValueReset();
		midStatusA_tec.ValueReset();
		midStatusA_mag.ValueReset();
		midStatusA_res.ValueReset();

		midStatusA_atk0.ValueReset();
		midStatusA_atk1.ValueReset();
		midStatusA_atk2.ValueReset();
		midStatusA_mag0.ValueReset();
		midStatusA_mag1.ValueReset();
		midStatusA_mag2.ValueReset();
		midStatusA_crit.ValueReset();
		
		midStatusA_dfp0.ValueReset();
		midStatusA_dfp1.ValueReset();
		midStatusA_dfp2.ValueReset();
		midStatusA_avoi.ValueReset();
		midStatusA_mdf0.ValueReset();
		midStatusA_mdf1.ValueReset();
		midStatusA_mdf2.ValueReset();
		midStatusA_resi.ValueReset();
		midStatusA_sped.ValueReset();
		
		for (int i = 0; i < 12; i++)
		{
			midStatusA_tags[i].ValueReset();
		}
		for (int i = 0; i < 12; i++)
		{
			midStatusA_ress[i].ValueReset();
		}
		// Only the sprites are cleared here; the enabled flags are left as they were until the
		// next redraw.
		for (int i = 0; i < 12 ; ++i)
		{
			m_buffImage[i].sprite = null;
			m_debuffImage[i].sprite = null;
		}
		unitImage.texture = null;
		
		ResetInstanceItem();
	}

	/// <summary>
	/// Turns off a GUITexture on this object; it fails if no such component is attached.
	/// </summary>
	private void onCompleteHandler()
	{
		GetComponent<GUITexture>().enabled = false;
	}

	/// <summary>
	/// The character is stored before the branch, so both the first-open redraw and setSelects draw
	/// the new one.
	/// </summary>
	public void Show(CharaDataSet nu)
	{
		gameObject.SetActive(true);
		selectChar = nu;

		// On the first open, the panel registers as modal, draws, and slides from y = 287.5 down
		// to y = -287.5 with an InQuart ease. The base time of 0.5 is passed through
		// UIMod.Settings.Instance.Duration.
		if(!m_isShow)
		{
			CoreModal.setModal(this);
			updateStatus();
			m_isShow = true;

			GetComponent<RectTransform>().anchoredPosition = new Vector2(580f, 287.5f);
			GetComponent<RectTransform>().DOAnchorPos(new Vector2(580f, -287.5f), UIMod.Settings.Instance.Duration(0.5f)).SetEase(Ease.InQuart);
		}
		else
		{
			// If already open, running tweens are stopped and the panel is redrawn for the new
			// character, with no slide.
			setSelects();
		}

		// Raycasts are turned on last, which re-enables the Update shortcut and pointer input.
		canvasGroup.blocksRaycasts = true;
	}

	/// <summary>
	/// Raycasts are turned off before the slide starts, so the Update shortcut and clicks stop at
	/// once while the panel animates out.
	/// </summary>
	public void Hide()
	{
		if(m_isShow)
		{
			canvasGroup.blocksRaycasts = false;
			StartCoroutine(HideMotion());
		}
	}

	/// <summary>
	/// Closes immediately with no animation, doing the same final state changes as the end of
	/// HideMotion.
	/// </summary>
	public void HideEnd()
	{
		m_isShow = false;
		gameObject.SetActive(false);
		CoreModal.restorModal(this);

	}

	/// <summary>
	/// Runs the reverse of the Show slide, from y = -287.5 back to 287.5, and waits the same scaled
	/// 0.3 so that the panel is turned off only after the tween's duration has elapsed.
	/// </summary>
	private IEnumerator HideMotion()
	{
		// Clearing the character first makes any OnDrawUpdate during the slide a no-op, because
		// updateStatus returns when selectChar is null.
		selectChar = null;
		GetComponent<RectTransform>().anchoredPosition = new Vector2(580f, -287.5f);
		GetComponent<RectTransform>().DOAnchorPos(new Vector2(580f, 287.5f), UIMod.Settings.Instance.Duration(0.3f)).SetEase(Ease.InQuart);

		yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.3f));
		m_isShow = false;
		CoreModal.restorModal(this);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// DOKill(false) on the portrait's RectTransform leaves its tweens where they are, while
	/// DOKill(true) on the image jumps its tweens to their end values before the redraw.
	/// </summary>
	public void setSelects()
	{
		m_rectObj.DOKill(false);
		
		unitImage.DOKill(true);

		updateStatus();
	}

	/// <summary>
	/// Moves all equipped items back to the inventory at once, but only if they all fit.
	/// </summary>
	public void OnRejectClick(coreButtonEventData ev)
	{
		// The current inventory count plus the number of equipped items must not exceed the guild
		// limit. For example, 95 + 6 > 100 shows the dialog and changes nothing.
		if (inventoryControl.itemMaxCount(1) + selectChar.GetEquipstatusCount() > gameDatas.Instance.userData.GuildData.FGRMaxCount(1))
		{
			dialogcontrol.QueueDialog("Your inventory is full.", null, dialogControl.Mode.Check);
			return;
		}
		
		selectChar.RejectEquipstatus(true);
		updateStatus();
		DrawUpdateHandler.CallDrawUpdate("memberPanelPrefab");
		DrawUpdateHandler.CallDrawUpdate("inventoryPanelPrefab");
	}
	
	/// <summary>
	/// Called by the draw-update system; redraws only while the panel is shown.
	/// </summary>
	public void OnDrawUpdate()
	{
		if (m_isShow)
		{
			updateStatus();
		}
	}

	public void OnPointerDoubleClick(coreButtonEventData ev)
	{
		// The slot number is parsed from the characters after the first four of the target's name,
		// for example "item3" gives slot 3. The name must therefore be four characters followed by
		// digits.
		if (ev.selectTarget.name.IndexOf("item") >= 0)
		{
			var item_pos = int.Parse(ev.selectTarget.name.Substring(4));
			var uid = selectChar.equip[item_pos].id;
			var item = gameDatas.Instance.userData.userItem.FirstOrDefault(eitems => eitems.id == uid);
			if (item != null)
			{
				// The slot is cleared only when its id matches a user item, and that item's
				// count[1] is then set to 1.
				selectChar.equip[item_pos].Clear();
				item.count[1] = 1;
			}

			// Sends the draw-update event to this object, which reaches its own OnDrawUpdate and
			// redraws if the panel is shown.
			UnityEngine.EventSystems.ExecuteEvents.Execute<IDrawUpdateHandler>(gameObject, null, (x, y) => x.OnDrawUpdate());
		}
	}

	/// <summary>
	/// Handles an equipped item being dragged out of its slot. Each slot view registers this
	/// handler in SetInstanceItem.
	/// </summary>
	public void OnEndDrag(coreButtonEventData ev)
	{
		if (ev.selectTargetDrop == null)
			return;
		if (!enableItemExchange)
			return;

		var item = ev.selectTarget.GetComponent<itemCView>().itemData;
		// Categories 23 and above are not equipment. Category 22 lives in the locked slot 7 and
		// cannot be removed this way.
		if (item == null || item.category >= 23)
			return;
		if (item.category == 22)
			return;

		// Removing one item needs one free inventory space under the guild limit.
		if (inventoryControl.itemMaxCount(1) + 1 > gameDatas.Instance.userData.GuildData.FGRMaxCount(1))
			return;

		// The drop only counts when the target's name starts with "inv" or is exactly "itemPanel".
		if (ev.selectTargetDrop.name.IndexOf("inv") != 0 && ev.selectTargetDrop.name != "itemPanel")
			return;

		// DragData holds the slot index that SetInstanceItem stored on this view.
		int pos = (int)ev.selectTarget.GetComponent<coreDrugExpander>().DragData;
		selectChar.SubEquipstatus(pos);
		// HP and MP are recomputed after the stats change because of the removal.
		selectChar.SetNowHPMP();

		updateStatus();
		DrawUpdateHandler.CallDrawUpdate("memberPanelPrefab");
		DrawUpdateHandler.CallDrawUpdate("inventoryPanelPrefab");
	}

	/// <summary>
	/// Handles an inventory item dropped onto this panel. The target must be a slot view, named
	/// "equip" plus the slot number by SetInstanceItem, or the "dropImage" area.
	/// </summary>
	public void OnEndDragEqup(coreButtonEventData ev)
	{
		if (ev.selectTargetDrop == null)
			return;
		if (!m_isShow)
			return;

		if (ev.selectTargetDrop.name.IndexOf("equip") != 0 &&
			ev.selectTargetDrop.name != "dropImage")
			return;

		var item = ev.selectTarget.GetComponent<itemCView>().itemData;
		if (item == null || item.category >= 23)
			return;


		// A character with 0 HP cannot have its equipment changed here.
		if (selectChar.HP == 0)
			return;

		// Category 22 always goes to slot 7. After adding it, the stats are rebuilt, HP and MP are
		// filled to their new maximums, and the item's reliance value is added to the character's
		// reliance.
		if (item.category == 22)
		{
			if (!selectChar.CheckEquipstatus2(7))
				return;
			
			selectChar.AddEquipstatus2(7, item);
			
			selectChar.SetAllStatus();
			selectChar.status.hp.SetNow(selectChar.status.hp.max);
			selectChar.status.mp.SetNow(selectChar.status.mp.max);
			selectChar.reliance.AddExp(item.reliance);
			selectChar.SetNowHPMP();
		}
		else
		{
			// Any non-zero result from CheckAddEquip rejects the item with nothing changed.
			if (selectChar.CheckAddEquip(-1, item) != 0)
				return;

			selectChar.AddEquipstatus3(item);
			selectChar.SetNowHPMP();
		}

		updateStatus();
		DrawUpdateHandler.CallDrawUpdate("memberPanelPrefab");
		DrawUpdateHandler.CallDrawUpdate("inventoryPanelPrefab");
	}
	
	/// <summary>
	/// Destroys every instantiated slot view and nulls all eight entries, so GetDropTarget and
	/// SetEnableItemExchange see empty slots.
	/// </summary>
	public void ResetInstanceItem()
	{
		for (var i = 0; i < viewItems.Length; i++)
		{
			if (viewItems[i] != null)
			{
				Destroy(viewItems[i]);
			}
			viewItems[i] = null;
		}
	}
	
	public void SetInstanceItem(int i)
	{
		// Each view is parented to this panel at unit scale and placed at its slot's pair in
		// viewItemPos. Its name "equip" plus the index is what OnEndDragEqup accepts as a drop
		// target.
		viewItems[i] = Instantiate(viewItem) as GameObject;
		viewItems[i].transform.SetParent(transform);
		viewItems[i].transform.localScale = Vector3.one;
		viewItems[i].name = "equip" + i.ToString();
		viewItems[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(viewItemPos[2 * i], viewItemPos[2 * i + 1]);
		var test = viewItems[i].GetComponent<coreDrugExpander>();
		// Slot 7 is never draggable, whatever enableItemExchange says.
		if (i == 7)
			test.enableDrag = false;
		else
			test.enableDrag = enableItemExchange;
		test.enableClick = true;
		test.DragData = i;
		test.SetEndDrag(OnEndDrag);
	}


	/// <summary>
	/// Applies the same equip rules as OnEndDragEqup, without its drop-target and visibility
	/// checks, and then redraws this panel and notifies the member and inventory panels.
	/// </summary>
	public void Equip(ItemDataSet item)
	{
		if (item == null || item.category >= 23)
			return;


		if (selectChar.HP == 0)
			return;

		if (item.category == 22)
		{
			if (!selectChar.CheckEquipstatus2(7))
				return;
			
			selectChar.AddEquipstatus2(7, item);
			
			selectChar.SetAllStatus();
			selectChar.status.hp.SetNow(selectChar.status.hp.max);
			selectChar.status.mp.SetNow(selectChar.status.mp.max);
			selectChar.reliance.AddExp(item.reliance);
			selectChar.SetNowHPMP();
		}
		else
		{
			if (selectChar.CheckAddEquip(-1, item) != 0)
				return;
			
			selectChar.AddEquipstatus3(item);
			selectChar.SetNowHPMP();
		}
		
		updateStatus();
		DrawUpdateHandler.CallDrawUpdate("memberPanelPrefab");
		DrawUpdateHandler.CallDrawUpdate("inventoryPanelPrefab");
	}
}
