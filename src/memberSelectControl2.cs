/*
 * A drag-and-drop overlay for using an item or skill on party members. OnBeginDrag takes the skill
 * from the dragged item or spell view and passes its scope to SetSelectableMode, which shows the
 * matching drop zone. OnEndDragUse checks the user's HP and resources, then executeSkill turns the
 * drop target's name into party slots and runs DungeonSkill.MapSkill. SetEfxPartyUnit stores an
 * effect index for each affected slot in efxUnitIx. executePlay then takes the cost and starts the
 * moviePlay coroutine, which shows the effects and later resets the panels. Panels are driven by
 * synthetic pointer enter and exit events, not real hovering.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine.SceneManagement;
using System.Collections;
using CoreSystem;
using DG.Tweening;
using UnityEngine.EventSystems;

public class memberSelectControl2 : ComponentsControlBase {

	[UnityEngine.SerializeField]  membersView m_membersview;
	public GameObject g_Allunit;
	public GameObject g_Allunit2;
	public GameObject g_selectFrontBack;
	public GameObject g_selectUnits;

	[Serializable]
	public class unitSelectCallback : UnityEvent<string, object> {}
	public unitSelectCallback callbackSelected;
	private int skillScope = -1;
	public int selectableMode = 0;

	private CharaDataSet execUnit = null;
	private ItemDataSet itemData = null;
	private SkillDataSet skillData = null;
	/// <summary>
	/// Characters the current skill is applied to, rebuilt by SetPartyUnit before each MapSkill
	/// call.
	/// </summary>
	private List<CharaDataSet> efxUnit = new List<CharaDataSet>();
	/// <summary>
	/// Holds 21 entries indexed by party member slot, each an effect movie index or -1; slots 0–5
	/// match m_membersview.panels and slots 6 and up match spanels.
	/// </summary>
	private List<int>          efxUnitIx = new List<int>();
	public GameObject g_Efx;
	/// <summary>
	/// One overlay image per front panel slot 0–5, drawn by moviePlay.
	/// </summary>
	public RawImage[] g_RawImage = new RawImage[6];
	/// <summary>
	/// GetDisplayEffect uses indices 0–2 of this array.
	/// </summary>
	public MovieTexture[] movies;

	/// <summary>
	/// Nulls the cached object references before SetControlComponents runs; the g_RawImage entries
	/// are not cleared here.
	/// </summary>
	public override void ResetControlComponents()
	{
		g_Allunit = null;
		g_Allunit2 = null;
		g_selectFrontBack = null;
		g_selectUnits = null;
		g_Efx = null;
		this.SetControlComponents();
	}

	public override void SetControlComponents()
	{
		g_Allunit = this.CheckGameObjects(g_Allunit, "allunit");
		g_Allunit2 = this.CheckGameObjects(g_Allunit2, "allunit2");
		g_selectFrontBack = this.CheckGameObjects(g_selectFrontBack, "selectFrontBack");
		g_selectUnits = this.CheckGameObjects(g_selectUnits, "selectUnits");

		g_Efx = this.CheckGameObjects(g_Efx, "efx");
		g_RawImage[0] = SetCheckComponents<RawImage>(g_RawImage[0], "efx/RawImage0");
		g_RawImage[1] = SetCheckComponents<RawImage>(g_RawImage[1], "efx/RawImage1");
		g_RawImage[2] = SetCheckComponents<RawImage>(g_RawImage[2], "efx/RawImage2");
		g_RawImage[3] = SetCheckComponents<RawImage>(g_RawImage[3], "efx/RawImage3");
		g_RawImage[4] = SetCheckComponents<RawImage>(g_RawImage[4], "efx/RawImage4");
		g_RawImage[5] = SetCheckComponents<RawImage>(g_RawImage[5], "efx/RawImage5");
	}

	private void Awake () {
		// The overlay starts hidden from raycasts so it does not take input until
		// SetSelectableMode turns blocking back on.
		gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
		g_Efx.SetActive(false);
	}

	// Use this for initialization
	private void Start () {
	}

	// Update is called once per frame
	private void Update () {
	}

	/// <summary>
	/// Sends a pointer-exit to every main and sub panel, so each panel's own exit handler undoes
	/// whatever its enter handler set.
	/// </summary>
	public void OnSelectReset()
	{
		for( int i = 0; i < m_membersview.panels.Length; i++ ) {
			OnFireExit(m_membersview.panels[i]);
		}
		for( int i = 0; i < m_membersview.spanels.Length; i++ ) {
			OnFireExit(m_membersview.spanels[i]);
		}
	}
	public void OnSelectAll()
	{
		for( int i = 0; i < m_membersview.panels.Length; i++ ) {
			OnFireEnter(m_membersview.panels[i]);
		}
		for( int i = 0; i < m_membersview.spanels.Length; i++ ) {
			OnFireExit(m_membersview.spanels[i]);
		}
	}
	/// <summary>
	/// Unlike OnSelectAll, this also enters the sub panels, matching the wider scope-8 zone.
	/// </summary>
	public void OnSelectAll2()
	{
		for( int i = 0; i < m_membersview.panels.Length; i++ ) {
			OnFireEnter(m_membersview.panels[i]);
		}
		for( int i = 0; i < m_membersview.spanels.Length; i++ ) {
			OnFireEnter(m_membersview.spanels[i]);
		}
	}
	/// <summary>
	/// With n = 0, panels 0–2 are entered, the same slots that "frontunit" targets; with n = 1,
	/// panels 3–5 are entered. Any other n enters nothing, but the sub panels still get exits.
	/// </summary>
	public void OnSelectFrontBack(int n)
	{
		switch( n ) {
			case 0:
				OnFireEnter(m_membersview.panels[0]);
				OnFireEnter(m_membersview.panels[1]);
				OnFireEnter(m_membersview.panels[2]);
				break;
			case 1:
				OnFireEnter(m_membersview.panels[3]);
				OnFireEnter(m_membersview.panels[4]);
				OnFireEnter(m_membersview.panels[5]);
				break;
		}
		for( int i = 0; i < m_membersview.spanels.Length; i++ ) {
			OnFireExit(m_membersview.spanels[i]);
		}
	}
	/// <summary>
	/// n must be a valid index into panels.
	/// </summary>
	public void OnSelectUnits(int n)
	{
		OnFireEnter(m_membersview.panels[n]);
		for( int i = 0; i < m_membersview.spanels.Length; i++ ) {
			OnFireExit(m_membersview.spanels[i]);
		}
	}
	public void OnFireEnter(GameObject obj)
	{
		if( obj == null ) {
		    return;
		}
		// Runs the panel's IPointerEnterHandler as if the pointer had moved onto it, using a fresh
		// event on the current EventSystem.
		ExecuteEvents.Execute<IPointerEnterHandler>(obj, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
	}
	public void OnFireExit(GameObject obj)
	{
		if( obj == null ) {
		    return;
		}
		ExecuteEvents.Execute<IPointerExitHandler>(obj, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
	}

	public void SetSelectedSetup(UnityEngine.Events.UnityAction<string, object> c)
	{
		// Removing listeners first means only c gets the callback, even after repeated setups.
		callbackSelected.RemoveAllListeners();
		callbackSelected.AddListener(c);
	}

	/// <summary>
	/// Modes 4 and 5 show the single-unit zone, 6 the front/back zone, 7 allunit and 8 allunit2;
	/// each returns true. Any other value, such as the 0 used after a drop, deactivates the whole
	/// overlay and returns false.
	/// </summary>
	public bool SetSelectableMode(int n)
	{
		OnSelectReset();
		selectableMode = n;
		gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
		switch( selectableMode ) {
		    default:
				gameObject.SetActive(false);
				g_Allunit.SetActive(false);
				g_Allunit2.SetActive(false);
				g_selectFrontBack.SetActive(false);
				g_selectUnits.SetActive(false);
				return false;
		    case 4:
		    case 5:
				gameObject.SetActive(true);
				g_Allunit.SetActive(false);
				g_Allunit2.SetActive(false);
				g_selectFrontBack.SetActive(false);
				g_selectUnits.SetActive(true);
				return true;
		    case 6:
				gameObject.SetActive(true);
				g_Allunit.SetActive(false);
				g_Allunit2.SetActive(false);
				g_selectFrontBack.SetActive(true);
				g_selectUnits.SetActive(false);
				return true;
		    case 7:
				gameObject.SetActive(true);
				g_Allunit.SetActive(true);
				g_Allunit2.SetActive(false);
				g_selectFrontBack.SetActive(false);
				g_selectUnits.SetActive(false);
				return true;
		    case 8:
				gameObject.SetActive(true);
				g_Allunit.SetActive(false);
				g_Allunit2.SetActive(true);
				g_selectFrontBack.SetActive(false);
				g_selectUnits.SetActive(false);
				return true;
		}
	}

	public void OnBeginDrag(coreButtonEventData ev)
	{
		// The acting character is whichever member memberStatusControl.selectId currently points
		// at.
		execUnit = gameDatas.Instance.userData.CharaData[memberStatusControl.selectId];

		itemCView    w_item = ev.selectTarget.GetComponent<itemCView>();
		SkillViewHandler w_spell = ev.selectTarget.GetComponent<SkillViewHandler>();
		skillData = null;
		// An item counts only when its category is 23 and article.used is at most 1; otherwise a
		// spell view of type 4 or 5 is used. If neither matches, skillData stays null and itemData
		// keeps its old value.
		if( w_item != null && w_item.itemData.article.used <= 1 && w_item.itemData.category == 23 ) {
			itemData  = w_item.itemData;
			skillData = w_item.itemData.GetSkill();
		} else if( w_spell != null ) {
			if( w_spell.itemData.type == 4 || w_spell.itemData.type == 5 ) {
				itemData = null;
				skillData = w_spell.itemData;
			}
		}
		if( skillData != null ) {
			// Any effect still playing is stopped before the new drop zone appears; the skill's
			// scope doubles as the selectable mode.
			movieStop();
			SetSelectableMode(skillData.scope);
		}
	}
	public void ClearPartyUnit()
	{
		efxUnit.Clear();
	}
	public void AddPartyUnit(int ix)
	{
		efxUnit.Clear();
		for( int i = 0; i < 3; i++ ) {
			int id = gameDatas.Instance.userData.PlayerPartyData.member[ix];
			if( id != -1 ) {
				efxUnit.Add(gameDatas.Instance.userData.CharaData[id]);
			}
		}
	}
	/// <summary>
	/// ix is a count: slots st to st+ix-1 are read, and empty slots (-1) are skipped. For example,
	/// SetPartyUnit(3, 3) reads member[3], member[4] and member[5].
	/// </summary>
	public void SetPartyUnit(int st, int ix)
	{
		efxUnit.Clear();
		for( int i = st; i < (st + ix); i++ ) {
			int id = gameDatas.Instance.userData.PlayerPartyData.member[i];
			if( id != -1 ) {
				efxUnit.Add(gameDatas.Instance.userData.CharaData[id]);
			}
		}
	}
	/// <summary>
	/// di is read in triples, one per character in ch: di[j] is the effect index, and a nonzero
	/// di[j+1]+di[j+2] marks the character as affected. For example, ch of two and di = [1,0,5,
	/// 0,0,0] sets the first character's slot to 1, leaves the second at -1 and returns true. Each
	/// ch[i].id must be found in member at an index below 21.
	/// </summary>
	public bool SetEfxPartyUnit(List<CharaDataSet> ch, List<int> di)
	{
		bool sw = false;
		efxUnitIx.Clear();
		for (int i = 0; i < 21; i++) {
			efxUnitIx.Add(-1);
		}
		for (int i = 0, j = 0; i < ch.Count; i++, j += 3) {
			if( (di[j + 1] + di[j + 2]) > 0 ) {
				int n = gameDatas.Instance.userData.PlayerPartyData.member.FindIndex((int a)=>a==ch[i].id);
				efxUnitIx[n] = di[j];
				sw = true;
			}
		}
		return sw;
	}

	/// <summary>
	/// The drop target's name must fit the skill's scope; a zone for another scope returns false
	/// and nothing is spent.
	/// </summary>
	public bool executeSkill(coreButtonEventData ev)
	{
		int n;
		DungeonSkill skill = new DungeonSkill();
		switch( skillData.scope ) {
		    default:
				return false;
		    case 4:
		    case 5:
				// The name must begin with "unit" and be at most three characters longer. For
				// example, "unit2" gives n = 2, which becomes SetPartyUnit(2, 1).
				if( ev.selectTargetDrop.name.IndexOf("unit") == 0 && ev.selectTargetDrop.name.Length < ("unit".Length + 4) ) {
					n = int.Parse(ev.selectTargetDrop.name.Replace("unit",string.Empty));
					SetPartyUnit(n, 1);
					return SetEfxPartyUnit(efxUnit, skill.MapSkill(execUnit, efxUnit, skillData));
				}
				break;
		    case 6:
				if( ev.selectTargetDrop.name == "frontunit" ) {
					SetPartyUnit(0, 3);
					return SetEfxPartyUnit(efxUnit, skill.MapSkill(execUnit, efxUnit, skillData));
				} else if( ev.selectTargetDrop.name == "backunit" ) {
					SetPartyUnit(3, 3);
					return SetEfxPartyUnit(efxUnit, skill.MapSkill(execUnit, efxUnit, skillData));
				}
				break;
		    case 7:
				if( ev.selectTargetDrop.name == "allunit" ) {
					SetPartyUnit(0, 6);
					return SetEfxPartyUnit(efxUnit, skill.MapSkill(execUnit, efxUnit, skillData));
				}
				break;
		    case 8:
				if( ev.selectTargetDrop.name == "allunit2" ) {
					// allunit2 covers party slots 0–14.
					SetPartyUnit(0, 15);
					return SetEfxPartyUnit(efxUnit, skill.MapSkill(execUnit, efxUnit, skillData));
				}
				break;
		}
		return false;
	}

	/// <summary>
	/// On a drop over nothing, or on any failed check, the overlay is hidden through mode 0. A user
	/// with 0 HP fails silently, without a dialog.
	/// </summary>
	public void OnEndDragUse(coreButtonEventData ev)
	{
		bool sw;

		OnSelectReset();
		gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
		if( ev.selectTargetDrop == null ) {
			SetSelectableMode(0);
		    return;
		}
		sw = false;
		if( execUnit.status.hp.now != 0 ) {
			if( itemData != null && skillData != null ) {
				// For items only count[1] is checked; MP is not needed.
				if( itemData.count[1] > 0 ) {
					sw = true;
				} else {
					dialogcontrol.QueueDialog("Insufficient items.", null, dialogControl.Mode.Check);
				}
			} else if( skillData != null ) {
				if( skillData.classification == 1 ) {
					// Skills of classification 1 also need at least one limit point.
					if( execUnit.MP >= skillData.culcMP() && gameDatas.Instance.userData.PlayerPartyData.limitBreak.limitPoint > 0 ) {
						sw = true;
					} else {
						dialogcontrol.QueueDialog("Insufficient MP or LP.", null, dialogControl.Mode.Check);
					}
				} else if( skillData.classification != 1 ) {
					if( execUnit.MP >= skillData.culcMP() ) {
						sw = true;
					} else {
						dialogcontrol.QueueDialog("Insufficient MP.", null, dialogControl.Mode.Check);
					}
				}
			}
		}
		// Cost is only checked here and taken later in executePlay, so it is paid only when
		// executeSkill finds affected targets. On success the overlay stays active, because the
		// effect coroutine runs on this object.
		if( sw && executeSkill(ev) ) {
			executePlay();
		} else {
			SetSelectableMode(0);
		}
	}

	/// <summary>
	/// Only indices 0–2 map to a movie; any other index gives null, so that slot's image gets no
	/// texture.
	/// </summary>
	public MovieTexture GetDisplayEffect(int ix)
	{
		MovieTexture mt = null;
		switch( ix )
		{
		    case 0:
				mt = movies[0];
		    break;
		    case 1:
				mt = movies[1];
		    break;
		    case 2:
				mt = movies[2];
		    break;
		    default:
			return null;
		}
		return mt;
	}

	public void executePlay()
	{
		// An item use takes one from count[1]. A skill takes its culcMP() cost from MP, and
		// classification 1 also takes one limit point.
		if( itemData != null ) {
			itemData.count[1]--;
		} else if( skillData.classification == 1 ) {
			execUnit.SubMP(skillData.culcMP());
			gameDatas.Instance.userData.PlayerPartyData.limitBreak.limitPoint--;
		} else {
			execUnit.SubMP(skillData.culcMP());
		}
		DrawUpdateHandler.CallDrawUpdate("inventoryPanelPrefab");
		DrawUpdateHandler.CallDrawUpdate("memberPanelPrefab");
		DrawUpdateHandler.CallDrawUpdate("unitStatusPanelPrefab");
		// A running effect is stopped and its panels reset before the new one starts.
		if( coroutine != null ) {
			StopCoroutine(coroutine);
			movieStop();
		}
		coroutine = moviePlay();
		StartCoroutine(coroutine);
	}

	/// <summary>
	/// Stops the effect: movies 0 and 1, the shared audio source, the overlay and the face swaps;
	/// then it drops the coroutine handle.
	/// </summary>
	private void movieStop()
	{
		movies[0].Stop();
		movies[1].Stop();
		soundManager.audiox[0].Source.Stop();
		g_Efx.SetActive(false);
		m_membersview.ResetSwapFace();
		if( coroutine != null ) {
			StopCoroutine(coroutine);
		}
		coroutine = null;
	}

	/// <summary>
	/// Shared by executePlay, movieStop and moviePlay; null means no effect is running.
	/// </summary>
	private System.Collections.IEnumerator  coroutine = null;
	private System.Collections.IEnumerator moviePlay()
	{
		float wait_time;
		int i, j;
		MovieTexture mt = null;

		// mt ends up as the movie of the highest affected front slot. Only that movie is started,
		// and only its audio plays.
		for (i = 0; i < 6; i++) {
			if( efxUnitIx[i] != -1 ) {
				g_RawImage[i].enabled = true;
				g_RawImage[i].color = new Color(1f, 1f, 1f, 1f);
				g_RawImage[i].texture = mt = GetDisplayEffect(efxUnitIx[i]);
				m_membersview.panels[i].GetComponent<unitBlockControl>().SetFaceSwap(3);
			} else {
				g_RawImage[i].enabled = false;
				g_RawImage[i].texture = null;
			}
		}
		// Entries from 6 onward map to sub panels, so efxUnitIx[6] drives spanels[0].
		for (i = 6, j = 0; i < efxUnitIx.Count; i++, j++) {
			if( efxUnitIx[i] != -1 ) {
				m_membersview.spanels[j].GetComponent<unitBlockControl>().SetFaceSwap(3);
			}
		}
		// If no front slot was affected, there is no 1.2 s wait, and the sub-panel face swaps are
		// reset in the same frame.
		if( mt != null ) {
			g_Efx.SetActive(true);
			mt.Stop();
			soundManager.audiox[0].Source.clip = mt.audioClip;
			mt.Play();
			// Master mute silences only the audio; the movie still plays.
			if( !soundManager.isMasterMute() ) {
				soundManager.audiox[0].Source.Play();
			}
			wait_time = 1.2f;
			yield return new WaitForSeconds(wait_time);
		}
		g_Efx.SetActive(false);
		m_membersview.ResetSwapFace();
		OnSelectReset();
		coroutine = null;
	}
}
