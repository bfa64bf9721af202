/*
 * Drives a detail panel that shows one character's level, gauges, stats, combat values,
 * resistances, buff and debuff icons, portrait and equipped items. SetControlComponents binds each
 * widget by its child path, and ResetControlComponents first clears those bindings so they are all
 * resolved again. Show activates the panel and fills it from selectChar through updateStatus,
 * OnDrawUpdate refreshes it while it is shown, and Hide moves it away and deactivates it. Each
 * refresh destroys the equipment views and clones ItemPrefab for every equipped item found in the
 * user's items, so GetDropTarget reflects the last refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CoreSystem;
using DG.Tweening;
using System.Collections.Generic;

public class midStatusControl2 : ComponentsControlBase , IDrawUpdateHandler
{
	memberStatusControl m_msc;
	[SerializeField] GameObject viewItem;

	public CharaDataSet selectChar;

	public int testz;

	/// <summary>
	/// One entry per equipment index 0 to 7. An entry stays null when that slot has nothing
	/// equipped or its item id is not among the user's items.
	/// </summary>
	private GameObject[] viewItems = new GameObject[8];

	RectTransform m_rectObj;
	IEnumerator panelmove;

	public RawImage unitImage;
	[SerializeField] private	Text			midStatusA_name;
	[SerializeField] private	valueControl	midStatusA_lv;
	[SerializeField] private	Text			midStatusA_job;
	[SerializeField] private	valueBarControl	midStatusA_expImage;
	[SerializeField] private	valueBarControl	midStatusA_hpImage;
	[SerializeField] private	valueBarControl	midStatusA_mpImage;
	[SerializeField] private	valueSpControl	midStatusA_spImage;
	[SerializeField] private	valueControl	midStatusA_skp;
	[SerializeField] private	valueStaControl	midStatusA_pow;
	[SerializeField] private	valueStaControl	midStatusA_def;
	[SerializeField] private	valueStaControl	midStatusA_agi;
	[SerializeField] private	valueStaControl	midStatusA_tec;
	[SerializeField] private	valueStaControl	midStatusA_mag;
	[SerializeField] private	valueStaControl	midStatusA_res;
	[SerializeField] private	valueControl	midStatusA_atk0;
	[SerializeField] private	valueControl	midStatusA_atk1;
	[SerializeField] private	valueControl	midStatusA_atk2;
	[SerializeField] private	valueControl	midStatusA_mag0;
	[SerializeField] private	valueControl	midStatusA_mag1;
	[SerializeField] private	valueControl	midStatusA_mag2;
	[SerializeField] private	valueControl	midStatusA_crit;
	[SerializeField] private	valueControl	midStatusA_dfp0;
	[SerializeField] private	valueControl	midStatusA_dfp1;
	[SerializeField] private	valueControl	midStatusA_dfp2;
	[SerializeField] private	valueControl	midStatusA_avoi;
	[SerializeField] private	valueControl	midStatusA_mdf0;
	[SerializeField] private	valueControl	midStatusA_mdf1;
	[SerializeField] private	valueControl	midStatusA_mdf2;
	[SerializeField] private	valueControl	midStatusA_resi;
	[SerializeField] private	valueControl	midStatusA_sped;

	/// <summary>
	/// Twelve widgets bound to children named resXY, where X = i % 4 and Y = i / 4, so index 5
	/// binds res11.
	/// </summary>
	[SerializeField] private	valueClassControl[] midStatusA_ress = new valueClassControl[12];
	/// <summary>
	/// Twelve widgets named tagXY, where X = i % 6 and Y = i / 6. The first six show raid values
	/// and the last six show resist values 0 to 5.
	/// </summary>
	[SerializeField] private	valueClassControl[] midStatusA_tags = new valueClassControl[12];

	/// <summary>
	/// Six icon slots each; buffs or debuffs past the sixth are not shown.
	/// </summary>
	[SerializeField] private	Image[]			m_buffImage = new Image[6];
	[SerializeField] private	Image[]			m_debuffImage = new Image[6];
    
	public	Button          sklButton;
	public	Button          excButton;

	public	ComponentsControlBase.CallBakEndEvent	OnEndEvent;
    
	/// <summary>
	/// Anchored x, y pairs for each equipment slot, read as viewItemPos[i*2] and
	/// viewItemPos[i*2+1]; slot 3 sits at (660, 307). Sixteen values cover exactly the eight slots.
	/// </summary>
	float[] viewItemPos =
		new float[]
		{
			540f,372f,	// 武器
			540f,307f,	// 盾
			690f,432f,	// 頭
			660f,307f,	// 体
			725f,277f,	// 手
			660f,182f,	// 足
			725f,182f,	// 装飾
			725f,117	// 飾り
		};



	/// <summary>
	/// Nulls every widget reference and the item prefab, then calls SetControlComponents so each
	/// one is looked up again by its path. The loop bounds 12 and 6 must match the array sizes.
	/// </summary>
	public override void ResetControlComponents()
	{
		unitImage			= null;

		midStatusA_name		= null;
		midStatusA_lv		= null;
		midStatusA_job		= null;

		midStatusA_expImage	= null;
		midStatusA_hpImage	= null;
		midStatusA_mpImage	= null;
		midStatusA_spImage	= null;
		midStatusA_skp		= null;

		midStatusA_pow		= null;
		midStatusA_def		= null;
		midStatusA_agi		= null;
		midStatusA_tec		= null;
		midStatusA_mag		= null;
		midStatusA_res		= null;

		midStatusA_atk0		= null;
		midStatusA_atk1		= null;
		midStatusA_atk2		= null;
		midStatusA_mag0		= null;
		midStatusA_mag1		= null;
		midStatusA_mag2		= null;
		midStatusA_crit		= null;

		midStatusA_dfp0		= null;
		midStatusA_dfp1		= null;
		midStatusA_dfp2		= null;
		midStatusA_avoi		= null;
		midStatusA_mdf0		= null;
		midStatusA_mdf1		= null;
		midStatusA_mdf2		= null;
		midStatusA_resi		= null;
		midStatusA_sped		= null;

		viewItem			= null;

		for (int i = 0; i < 12; ++i)
		{
			midStatusA_ress[i]		= null;
		}
		for (int i = 0; i < 12; ++i)
		{
			midStatusA_tags[i]		= null;
		}
		for (int i = 0; i < 6; ++i)
		{
			m_buffImage[i]			= null;
			m_debuffImage[i]		= null;
		}

		sklButton			= null;
		excButton			= null;

		SetControlComponents ();
	}

	/// <summary>
	/// Each CheckComponents call gets the current reference and a path relative to this panel. A
	/// renamed child in the panel hierarchy needs its path changed here.
	/// </summary>
	public override void SetControlComponents()
	{
		unitImage			= CheckComponents (unitImage, "unitImage");

		midStatusA_name		= CheckComponents (midStatusA_name,	"dataPanel/unitName");
		midStatusA_lv		= CheckComponents (midStatusA_lv,	"dataPanel/unitLevel");
		midStatusA_job		= CheckComponents (midStatusA_job,	"dataPanel/unitJob");
		midStatusA_expImage	= CheckComponents (midStatusA_expImage,	"dataPanel/expImage");
		midStatusA_hpImage	= CheckComponents (midStatusA_hpImage,	"dataPanel/hpImage");
		midStatusA_mpImage	= CheckComponents (midStatusA_mpImage,	"dataPanel/mpImage");
		midStatusA_spImage	= CheckComponents (midStatusA_spImage,	"dataPanel/spImage");
		midStatusA_skp		= CheckComponents (midStatusA_skp,		"dataPanel/Skp");

		midStatusA_pow		= CheckComponents (midStatusA_pow,	"dataPanel/Pow");
		midStatusA_def		= CheckComponents (midStatusA_def,	"dataPanel/Def");
		midStatusA_agi		= CheckComponents (midStatusA_agi,	"dataPanel/Agi");
		midStatusA_tec		= CheckComponents (midStatusA_tec,	"dataPanel/Tec");
		midStatusA_mag		= CheckComponents (midStatusA_mag,	"dataPanel/Mag");
		midStatusA_res		= CheckComponents (midStatusA_res,	"dataPanel/Res");

		midStatusA_atk0		= CheckComponents (midStatusA_atk0,	"dataPanel/midStatusA_atk0");
		midStatusA_atk1		= CheckComponents (midStatusA_atk1,	"dataPanel/midStatusA_atk1");
		midStatusA_atk2		= CheckComponents (midStatusA_atk2,	"dataPanel/midStatusA_atk2");
		midStatusA_mag0		= CheckComponents (midStatusA_mag0,	"dataPanel/midStatusA_mag0");
		midStatusA_mag1		= CheckComponents (midStatusA_mag1,	"dataPanel/midStatusA_mag1");
		midStatusA_mag2		= CheckComponents (midStatusA_mag2,	"dataPanel/midStatusA_mag2");
		midStatusA_crit		= CheckComponents (midStatusA_crit,	"dataPanel/midStatusA_cle");

		midStatusA_dfp0		= CheckComponents (midStatusA_dfp0,	"dataPanel/midStatusA_dfp0");
		midStatusA_dfp1		= CheckComponents (midStatusA_dfp1,	"dataPanel/midStatusA_dfp1");
		midStatusA_dfp2		= CheckComponents (midStatusA_dfp2,	"dataPanel/midStatusA_dfp2");
		midStatusA_avoi		= CheckComponents (midStatusA_avoi,	"dataPanel/midStatusA_avd");
		midStatusA_mdf0		= CheckComponents (midStatusA_mdf0,	"dataPanel/midStatusA_mdf0");
		midStatusA_mdf1		= CheckComponents (midStatusA_mdf1,	"dataPanel/midStatusA_mdf1");
		midStatusA_mdf2		= CheckComponents (midStatusA_mdf2,	"dataPanel/midStatusA_mdf2");
		midStatusA_resi		= CheckComponents (midStatusA_resi,	"dataPanel/midStatusA_mdd");
		midStatusA_sped		= CheckComponents (midStatusA_sped,	"dataPanel/midStatusA_spd");

		// updateStatus and SetInstanceItem call GetComponent for itemCView and coreDrugExpander on
		// clones of this prefab, so the prefab must carry both.
		viewItem			= CheckAttachPrefab (viewItem,	"ItemPrefab");

		midStatusA_ress[ 0]		= CheckComponents (midStatusA_ress[ 0],	"dataPanel/midStatusA_res00");
		midStatusA_ress[ 1]		= CheckComponents (midStatusA_ress[ 1],	"dataPanel/midStatusA_res10");
		midStatusA_ress[ 2]		= CheckComponents (midStatusA_ress[ 2],	"dataPanel/midStatusA_res20");
		midStatusA_ress[ 3]		= CheckComponents (midStatusA_ress[ 3],	"dataPanel/midStatusA_res30");
		midStatusA_ress[ 4]		= CheckComponents (midStatusA_ress[ 4],	"dataPanel/midStatusA_res01");
		midStatusA_ress[ 5]		= CheckComponents (midStatusA_ress[ 5],	"dataPanel/midStatusA_res11");
		midStatusA_ress[ 6]		= CheckComponents (midStatusA_ress[ 6],	"dataPanel/midStatusA_res21");
		midStatusA_ress[ 7]		= CheckComponents (midStatusA_ress[ 7],	"dataPanel/midStatusA_res31");
		midStatusA_ress[ 8]		= CheckComponents (midStatusA_ress[ 8],	"dataPanel/midStatusA_res02");
		midStatusA_ress[ 9]		= CheckComponents (midStatusA_ress[ 9],	"dataPanel/midStatusA_res12");
		midStatusA_ress[10]		= CheckComponents (midStatusA_ress[10],	"dataPanel/midStatusA_res22");
		midStatusA_ress[11]		= CheckComponents (midStatusA_ress[11],	"dataPanel/midStatusA_res32");
		midStatusA_tags[ 0]		= CheckComponents (midStatusA_tags[ 0],	"dataPanel/midStatusA_tag00");
		midStatusA_tags[ 1]		= CheckComponents (midStatusA_tags[ 1],	"dataPanel/midStatusA_tag10");
		midStatusA_tags[ 2]		= CheckComponents (midStatusA_tags[ 2],	"dataPanel/midStatusA_tag20");
		midStatusA_tags[ 3]		= CheckComponents (midStatusA_tags[ 3],	"dataPanel/midStatusA_tag30");
		midStatusA_tags[ 4]		= CheckComponents (midStatusA_tags[ 4],	"dataPanel/midStatusA_tag40");
		midStatusA_tags[ 5]		= CheckComponents (midStatusA_tags[ 5],	"dataPanel/midStatusA_tag50");
		midStatusA_tags[ 6]		= CheckComponents (midStatusA_tags[ 6],	"dataPanel/midStatusA_tag01");
		midStatusA_tags[ 7]		= CheckComponents (midStatusA_tags[ 7],	"dataPanel/midStatusA_tag11");
		midStatusA_tags[ 8]		= CheckComponents (midStatusA_tags[ 8],	"dataPanel/midStatusA_tag21");
		midStatusA_tags[ 9]		= CheckComponents (midStatusA_tags[ 9],	"dataPanel/midStatusA_tag31");
		midStatusA_tags[10]		= CheckComponents (midStatusA_tags[10],	"dataPanel/midStatusA_tag41");
		midStatusA_tags[11]		= CheckComponents (midStatusA_tags[11],	"dataPanel/midStatusA_tag51");
		for (int i = 0; i < 6; ++i)
		{
			m_buffImage[i]			= CheckComponents (m_buffImage[i],		"dataPanel/buffImage"   + i.ToString());
			m_debuffImage[i]		= CheckComponents (m_debuffImage[i],	"dataPanel/debuffImage" + i.ToString());
		}

		sklButton			= CheckComponents (sklButton,			"sklButton");
		excButton			= CheckComponents (excButton,			"excButton");
	}

    /// <summary>
    /// Starts hidden: m_isShow is cleared and the object deactivated, so the first Show call passes
    /// its guard. The RectTransform is cached only if unitImage is already assigned at this point.
    /// </summary>
    void Awake()
    {
		m_isShow = false;    
        m_msc = this.GetComponentInParent<memberStatusControl>();
		if (unitImage != null)
		{
			m_rectObj = unitImage.GetComponent<RectTransform>();
		}
		gameObject.SetActive(false);
    }

    void Start()
    {
    }

	void Update()
	{
	}

	/// <summary>
	/// Returns all eight slots in slot order, including null entries for empty slots, so a list
	/// index maps straight back to an equipment index.
	/// </summary>
	public List<GameObject> GetDropTarget()
	{
		List<GameObject> ret = new List<GameObject>();

		for (int i = 0; i < 8; ++i)
		{
			ret.Add(viewItems[i]);
		}

		return ret;
	}


    /// <summary>
    /// Does nothing without a selected character. Level, exp, gauges and base stats come from
    /// GetViewStatus and the combat values from the StatusView methods. It then rebuilds the icons,
    /// the portrait and the equipment views.
    /// </summary>
    public void updateStatus()
	{
		if (selectChar == null)
		{
			return;
		}
		CharaDataSet.LevelStatusReturn	ls = selectChar.GetViewStatus ();
		valueControl.CheckText(midStatusA_name, selectChar.name);
		midStatusA_lv.Check	( ls.level);

		valueControl.CheckText(midStatusA_job, 	selectChar.job);

		midStatusA_expImage.Check	( ls.viewExp, ls.nextLevel);
		midStatusA_hpImage.Check	( ls.status.hp.now, ls.status.hp.max);
		midStatusA_mpImage.Check	( ls.status.mp.now, ls.status.mp.max);
		midStatusA_spImage.Check	( ls.sp.now, ls.sp.max);
		midStatusA_skp.Check		( selectChar.skillPoint);

		midStatusA_pow.Check		( ls.status.pow);
		midStatusA_def.Check		( ls.status.def);
		midStatusA_agi.Check		( ls.status.agi);
		midStatusA_tec.Check		( ls.status.tec);
		midStatusA_mag.Check		( ls.status.mnd);
		midStatusA_res.Check    	( ls.status.she);

        midStatusA_atk0.Check		( selectChar.StatusViewPhysicalAttack());
        midStatusA_atk1.Check		( selectChar.StatusViewPhysicalHit());
        midStatusA_atk2.Check		( selectChar.StatusViewPhysicalLimit());
        midStatusA_mag0.Check		( selectChar.StatusViewMagicalAttack());
        midStatusA_mag1.Check		( selectChar.StatusViewMagicalAccuracy());
        midStatusA_mag2.Check		( selectChar.StatusViewMagicalLimit());
        midStatusA_crit.Check		( selectChar.StatusViewCritical());

        midStatusA_dfp0.Check		( selectChar.StatusViewPhysicalDefense());
        midStatusA_dfp1.Check		( selectChar.StatusViewPhysicalBlock());
        midStatusA_dfp2.Check		( selectChar.StatusViewPhysicalReduction());
        midStatusA_avoi.Check		( selectChar.StatusViewPhysicalAvoid());
        midStatusA_mdf0.Check		( selectChar.StatusViewMagicalDefense());
        midStatusA_mdf1.Check		( selectChar.StatusViewMagicalBlock());
        midStatusA_mdf2.Check		( selectChar.StatusViewMagicalReduction());
        midStatusA_resi.Check		( selectChar.StatusViewResistance());

        // Action speed plus GetMstoneEffect(51), capped at 50. For 45 + 8 the panel shows 50, and
        // for 30 + 5 it shows 35. The sum is computed once for the test and again for the value.
        midStatusA_sped.Check       ( (selectChar.StatusViewActionSpeed() + selectChar.GetMstoneEffect( 51) > 50.0d) ? 50.0f : (float)(selectChar.StatusViewActionSpeed() + selectChar.GetMstoneEffect( 51)));


		// Each value adds GetMstoneEffect at a fixed index, times 100, to the character's own
		// value. For a raid value of 20 and an effect of 0.1, the widget gets 30.
		midStatusA_tags[0].Check	( selectChar.raid[ 0] + selectChar.GetMstoneEffect( 0) * 100);
		midStatusA_tags[1].Check	( selectChar.raid[ 1] + selectChar.GetMstoneEffect( 1) * 100);
		midStatusA_tags[2].Check	( selectChar.raid[ 2] + selectChar.GetMstoneEffect( 2) * 100);
		midStatusA_tags[3].Check	( selectChar.raid[ 3] + selectChar.GetMstoneEffect( 3) * 100);
		midStatusA_tags[4].Check	( selectChar.raid[ 4] + selectChar.GetMstoneEffect( 4) * 100);
		midStatusA_tags[5].Check	( selectChar.raid[ 5] + selectChar.GetMstoneEffect( 5) * 100);
		// resist[0] to resist[5] pair with effect indexes 16 to 21 in step.
		midStatusA_tags[6].Check	( selectChar.resist[0] + selectChar.GetMstoneEffect(16) * 100);
		midStatusA_tags[7].Check	( selectChar.resist[1] + selectChar.GetMstoneEffect(17) * 100);
		midStatusA_tags[8].Check	( selectChar.resist[2] + selectChar.GetMstoneEffect(18) * 100);
		midStatusA_tags[9].Check	( selectChar.resist[3] + selectChar.GetMstoneEffect(19) * 100);
		midStatusA_tags[10].Check	( selectChar.resist[4] + selectChar.GetMstoneEffect(20) * 100);
		midStatusA_tags[11].Check	( selectChar.resist[5] + selectChar.GetMstoneEffect(21) * 100);

		// resist[6] to resist[17] pair with effect indexes in a non-sequential order. When
		// changing one slot, keep its resist index and effect index together on the same line.
		midStatusA_ress[ 0].Check	( selectChar.resist[ 6] + selectChar.GetMstoneEffect(32) * 100);
		midStatusA_ress[ 1].Check	( selectChar.resist[ 7] + selectChar.GetMstoneEffect(38) * 100);
		midStatusA_ress[ 2].Check	( selectChar.resist[ 8] + selectChar.GetMstoneEffect(43) * 100);
		midStatusA_ress[ 3].Check	( selectChar.resist[ 9] + selectChar.GetMstoneEffect(33) * 100);
		midStatusA_ress[ 4].Check	( selectChar.resist[10] + selectChar.GetMstoneEffect(35) * 100);
		midStatusA_ress[ 5].Check	( selectChar.resist[11] + selectChar.GetMstoneEffect(39) * 100);
		midStatusA_ress[ 6].Check	( selectChar.resist[12] + selectChar.GetMstoneEffect(34) * 100);
		midStatusA_ress[ 7].Check	( selectChar.resist[13] + selectChar.GetMstoneEffect(36) * 100);
		midStatusA_ress[ 8].Check	( selectChar.resist[14] + selectChar.GetMstoneEffect(37) * 100);
		midStatusA_ress[ 9].Check	( selectChar.resist[15] + selectChar.GetMstoneEffect(42) * 100);
		midStatusA_ress[10].Check	( selectChar.resist[16] + selectChar.GetMstoneEffect(41) * 100);
		midStatusA_ress[11].Check	( selectChar.resist[17] + selectChar.GetMstoneEffect(40) * 100);

		// Each slot is disabled first, so icons from a previous character or a removed buff
		// disappear. A slot is enabled again only when a buff exists there and getPanelName
		// returns a non-null name, whose sprite is loaded from skillIcon.
		for (int i = 0; i < 6; ++i)
		{
			m_buffImage[i].enabled = false;
			if (i < selectChar.buff.data.Count)
			{
				string		tmp = selectChar.buff.data[i].getPanelName();
				if (tmp != null)
				{
					m_buffImage[i].sprite	= binaryLoad.Load<Sprite>("skillIcon/" + tmp + ".png");
					m_buffImage[i].enabled	= true;
				}
			}
		}
		// Same rule for the first six debuffs.
		for (int i = 0; i < 6; ++i)
		{
			m_debuffImage[i].enabled = false;
			if (i < selectChar.debuff.data.Count)
			{
				string		tmp = selectChar.debuff.data[i].getPanelName();
				if (tmp != null)
				{
					m_debuffImage[i].sprite		= binaryLoad.Load<Sprite>("skillIcon/" + tmp + ".png");
					m_debuffImage[i].enabled	= true;
				}
			}
		}
              
		// The portrait uses the second entry of image, loaded from memberface.
		unitImage.texture = binaryLoad.Load<Texture2D>("memberface/" + selectChar.image[1] + ".png");

		// Old equipment views are destroyed before new ones are built, so repeated refreshes do
		// not stack clones.
		ResetInstanceItem();
		for (int l = 0; l < 8; ++l)
		{
			// Slots with no equip entry or an empty id are skipped. A non-empty id that is not
			// found in userItem also leaves the slot null.
			if (selectChar.equip[l] != null && selectChar.equip[l].id != string.Empty)
			{
				userDataSet		ud = gameDatas.Instance.userData;
				ItemDataSet		it = ud.userItem.Find(delegate(ItemDataSet a) { return a.id == selectChar.equip[l].id;} );
				if (it != null)
				{
					SetInstanceItem(l);
	                viewItems[l].GetComponent<itemCView>().DataDraw(it);
				}
			}
		}
    }

    /// <summary>
    /// Resets every widget to its empty value and removes the sprites, the portrait and the
    /// equipment views. Unlike updateStatus it does not check selectChar, but it needs every widget
    /// reference bound.
    /// </summary>
    public void clearStatus()
    {
		midStatusA_name.text	= string.Empty;
		midStatusA_lv.ValueReset();
		midStatusA_job.text		= string.Empty;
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


        for (int l = 0; l < 12; ++l)
        {
    		midStatusA_tags[l].ValueReset();
        }
        for (int l = 0; l < 12; ++l)
        {
    		midStatusA_ress[l].ValueReset();
        }

		for (int i = 0; i < 6; ++i)
		{
			m_buffImage[i].sprite = null;
			m_debuffImage[i].sprite = null;
		}
              
		unitImage.texture = null;

		ResetInstanceItem();
    }

    private void onCompleteHandler()
    {
        this.GetComponent<GUITexture>().enabled = false;
    }

    /// <summary>
    /// The guard makes repeated calls cheap: only the first call after Hide activates the panel,
    /// refreshes it and moves it to y 0.
    /// </summary>
    public void Show()
    {
        if (!m_isShow)
        {
            m_isShow = true;
            gameObject.SetActive(true);
            updateStatus();
            GetComponent<RectTransform>().anchoredPosition = new Vector2(580f, 0f);
        }
    }

    /// <summary>
    /// Moves the panel to y 287.5 before deactivating it; Show puts it back at y 0.
    /// </summary>
    public void Hide()
    {
        if (m_isShow)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector2(580f, 287.5f);
            gameObject.SetActive(false);
            m_isShow = false;
        }
    }

	/// <summary>
	/// Called through IDrawUpdateHandler; a hidden panel skips the rebuild.
	/// </summary>
	public void OnDrawUpdate()
	{
		if (m_isShow)
		{
			updateStatus();
		}
	}

	/// <summary>
	/// Destroys each live clone and nulls every slot, leaving all eight entries null.
	/// </summary>
	public void ResetInstanceItem()
	{
		for (int i = 0; i < viewItems.Length; ++i)
		{
			if (viewItems[i] != null)
			{
				Destroy(viewItems[i]);
			}
			viewItems[i] = null;
		}
	}

	/// <summary>
	/// Builds the view for slot i, which must be 0 to 7 to stay inside viewItems and viewItemPos.
	/// The clone is parented to this panel, named equipN and placed from its slot's pair, so i = 6
	/// gives (725, 182). Its coreDrugExpander is set to click only and carries the slot index as
	/// DragData.
	/// </summary>
	public void SetInstanceItem(int i)
	{
        viewItems[i] = Instantiate(viewItem) as GameObject;
		viewItems[i].transform.SetParent(transform);
        viewItems[i].transform.localScale = Vector3.one;
        viewItems[i].name	= "equip" + i.ToString();
        viewItems[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(viewItemPos[i * 2 + 0], viewItemPos[i * 2 + 1]);
		coreDrugExpander	cde = viewItems[i].GetComponent<coreDrugExpander>();
		cde.enableDrag = false;
		cde.enableClick = true;
		cde.DragData = i;
	}
}
