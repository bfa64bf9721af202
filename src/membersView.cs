/*
 * Builds and drives a party-formation strip: six front slots for the active party and fifteen
 * reserve slots for other characters, all cloned from one prefab. Awake creates the slots, and
 * SetViewMode picks a layout (0: front only, 1: front plus reserve with dragging). OnDrawUpdate
 * then redraws through updateStatus or updateDrugStatus from the shared party member list. Drops
 * are handled in OnEndDragEvent, which edits that list and then redraws and re-applies the
 * selection highlight. onViewMode starts a screen transition and onViewModeend finishes it,
 * sliding the slots and the reserve strip in or out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using DG.Tweening;
using CoreSystem;

public class membersView : ComponentsControlBase, IDrawUpdateHandler {

	/// <summary>
	/// Front slots; DragData 0..5 on each matches its index in the party member list.
	/// </summary>
	protected GameObject[] m_panels = new GameObject[6];
	/// <summary>
	/// Reserve slots; DragData 6..20, so reserve slot k stands for member list index k+6.
	/// </summary>
	protected GameObject[] m_spanels = new GameObject[15];
	protected Vector3[] m_panelsPos = new Vector3[6];
	protected Vector3[] m_spanelsPos = new Vector3[15];
	public bool enableStatusView  = true;
	/// <summary>
	/// Passes straight through to the parent memberStatusControl, so it needs m_msc from Awake
	/// before use.
	/// </summary>
	public bool enableExchange {
		set {
			m_msc.enableExchange = value;
		}
		get{
			return m_msc.enableExchange;
		}
	}
	public int viewMode = -1;
	[SerializeField]
	private bool m_interactable = true;

	private memberStatusControl m_msc = null;
	[SerializeField]
	protected GameObject m_prefabs = null;
	[SerializeField]
	protected GameObject m_memberStatusUp = null;
	/// <summary>
	/// 0 or 1, set by SetViewMode; chooses which redraw OnDrawUpdate runs.
	/// </summary>
	private int viewModeStyle = 0;
	public int viewModeMember = 0;
	public bool isExchange = false;
	public int dropLockUnit = 0;
	public coreButtonEvent PointerClick;
	public GameObject[] panels{ get { return m_panels;} }
	public GameObject[] spanels{ get { return m_spanels;} }
	public GameObject statusUp{ get { return m_memberStatusUp; } }

	/// <summary>
	/// Only front slots are updated here; reserve slots pick up enableStatusView the next time
	/// updateDrugStatus runs.
	/// </summary>
	public void SetEnableStatusView(bool b){
		enableStatusView = b;
		for (int i = 0; i < 6; i++) {
			if (m_panels [i] != null) {
				m_panels [i].GetComponent<coreDrugExpander> ().enableClick = b;
			}
		}
	}

	#region IControllComponents interface

	public override void ResetControlComponents() {
		m_prefabs = null;
		m_memberStatusUp = null;
		m_msc = null;
		SetControlComponents();
	}

	public override void SetControlComponents() {
		m_prefabs = CheckAttachPrefab(m_prefabs, "unitBlockPrefab");
		m_memberStatusUp = CheckGameObjects(m_memberStatusUp, "memberStatusUp");
	}

	#endregion

	/// <summary>
	/// Needs m_prefabs and m_memberStatusUp already assigned, since every slot is cloned from the
	/// prefab and reserve slots are parented under m_memberStatusUp.
	/// </summary>
	void Awake () {
		m_msc = GetComponentInParent<memberStatusControl> ();
		for(int i = 0;i<6;i++){
			m_panels[i] = GameObject.Instantiate(m_prefabs);
			m_panels[i].transform.SetParent(gameObject.transform);
			m_panels[i].transform.localScale = Vector3.one;
			m_panels[i].name = "front" + i.ToString();
			// Slots are 210 apart starting at 115, e.g. slot 2 sits at x = 115 + 420 = 535.
			m_panels[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(115+(210*i) , -160f);
			m_panels[i].GetComponent<unitBlockControl>().enableEvent = true;
			m_panels[i].GetComponent<unitBlockControl>().allReset();
			coreDrugExpander drug = m_panels[i].GetComponent<coreDrugExpander>();
			drug.DragData = i;
			drug.enableDrag = false;
			drug.enableEnter = false;
			drug.enableExit = false;
			drug.enableClick = true;
			drug.dragLockType = coreDrugExpander.LockType.horizontal;
			// Captures each slot's world position right after placement.
			m_panelsPos [i] = m_panels [i].transform.position;
		}
		for (int i = 0; i < m_spanels.Length; i++) {
			m_spanels [i] = GameObject.Instantiate (m_prefabs);
			m_spanels [i].transform.SetParent (m_memberStatusUp.transform);
			m_spanels [i].transform.localScale = Vector3.one;
			m_spanels [i].name = "back" + i.ToString ();
			m_spanels [i].GetComponent<unitBlockControl> ().enableEvent = true;
			m_spanels [i].GetComponent<unitBlockControl>().allReset();
			coreDrugExpander drug = m_spanels[i].GetComponent<coreDrugExpander>();
			// Offset by 6 so the drop handler can tell reserve slots (>= 6) from front slots by
			// DragData alone.
			drug.DragData = i+6;
			drug.enableDrag = false;
			drug.enableEnter = false;
			drug.enableExit = false;
			drug.enableClick = true;
			drug.retrunPos = false;
			m_spanelsPos [i] = m_spanels [i].transform.position;
		}

		PointerClick.AddListener(m_msc.OnPointerClickEvent);
		// -1 marks every slot as selected until a character is picked.
		SetSelect (-1);
		m_memberStatusUp.SetActive (false);
	}
		
	void Start () {

	}
	

	void Update () {
	
	}

	/// <summary>
	/// Values other than 0 and 1 redraw nothing.
	/// </summary>
	public void OnDrawUpdate(){
		switch (viewModeStyle) {
		case 0:
			updateStatus ();
			break;
		case 1:
			updateDrugStatus ();
			break;

		}
	}
	/// <summary>
	/// Selects the next non-empty party member after the current one, wrapping round. If the
	/// current id is absent, FindIndex gives -1, so the search starts at index 0. The loop runs up
	/// to twice the count, so the wrap is covered. Example: members [3,-1,5] with 5 selected starts
	/// at i=3, midx 0, and picks 3. If every entry is -1, nothing changes.
	/// </summary>
	public void OnCharRightClick(coreButtonEventData ev){
		List<int> members = new List<int> ();
		members.AddRange (gameDatas.Instance.userData.PlayerPartyData.member);
		int lidx = members.FindIndex (ax => ax==memberStatusControl.selectId) + 1;
		for (int i = lidx; i < (members.Count * 2); i++) {
			int midx = i % members.Count;
			if (members[midx] != -1) {
				memberStatusControl.selectId = members [midx];
				SetSelectUpdate ();
				DrawUpdateHandler.CallDrawUpdate ("inventoryPanelPrefab");
				return;
			}
		}
	}
	public void OnCharLeftClick(coreButtonEventData ev){
		List<int> members = new List<int> ();
		members.AddRange (gameDatas.Instance.userData.PlayerPartyData.member);
		// Reversing the copy makes the same forward search step backwards through the party.
		members.Reverse ();
		int lidx = members.FindIndex (ax => ax==memberStatusControl.selectId) + 1;
		for (int i = lidx; i < (members.Count * 2); i++) {
			int midx = i % members.Count;
			if (members[midx] != -1) {
				memberStatusControl.selectId = members [midx];
				SetSelectUpdate ();
				DrawUpdateHandler.CallDrawUpdate ("inventoryPanelPrefab");
				return;
			}
		}
	}

	public CallBakEndEvent OnEndEvent;
	public void SetViewModeCallbak(CallBakEndEvent om){
		OnEndEvent = om;
	}

	/// <summary>
	/// Restores y to 0, not the -160 used in Awake.
	/// </summary>
	public void ResetPosScale(){
		for (int i = 0; i < m_panels.Length; i++) {
			m_panels [i].transform.localScale = Vector3.one;
			m_panels [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (115 + (210 * i), 0f);
		}
		for (int i = 0; i < m_spanels.Length; i++) {
			m_spanels [i].transform.localScale = Vector3.one;
		}
		updateStatus ();
	}
	public void ResetSwapFace(){
		for (int i = 0; i < m_panels.Length; i++) {
			m_panels [i].GetComponent<unitBlockControl> ().SetFaceSwap (-1);
		}
		for (int i = 0; i < m_spanels.Length; i++) {
			m_spanels [i].GetComponent<unitBlockControl> ().SetFaceSwap (-1);
		}
	}

	/// <summary>
	/// n is a front slot index; the selection is stored as the character id found in that slot.
	/// </summary>
	public void SetSelect(int n){
		if (n == -1) {
			memberStatusControl.selectId = -1;
		} else {
			memberStatusControl.selectId = gameDatas.Instance.userData.PlayerPartyData.member [n];
		}
		SetSelectUpdate ();
	}

	/// <summary>
	/// With a character selected, only slots showing that id are flagged. With -1, every slot is
	/// flagged.
	/// </summary>
	public void SetSelectUpdate(){
		if (memberStatusControl.selectId != -1) {
			for (int i = 0; i < m_panels.Length; i++) {
				unitBlockControl p = m_panels [i].GetComponent<unitBlockControl> ();
				p.selectUnits = ((p.chardataId) == memberStatusControl.selectId);
				p.SetViewMode ();
			}
			for (int i = 0; i < m_spanels.Length; i++) {
				unitBlockControl p = m_spanels [i].GetComponent<unitBlockControl> ();
				p.selectUnits = ((p.chardataId) == memberStatusControl.selectId);
				p.SetViewMode ();
			}

		} else {
			for (int i = 0; i < m_panels.Length; i++) {
				unitBlockControl p = m_panels [i].GetComponent<unitBlockControl> ();
				p.selectUnits = true;
				p.SetViewMode ();
			}
			for (int i = 0; i < m_spanels.Length; i++) {
				unitBlockControl p = m_spanels [i].GetComponent<unitBlockControl> ();
				p.selectUnits = true;
				p.SetViewMode ();
			}
		}
	}

	/// <summary>
	/// Rewires the drag, click and right-click handlers on every call. Mode 0 hides the front slot
	/// images (alpha 0) and locks drags horizontally. Mode 1 shows both rows, frees the drag axis
	/// and lets reserve slots be dragged. Ends by redrawing for the new style.
	/// </summary>
	public void SetViewMode(int md){
		viewModeStyle = md;
		switch (viewModeStyle) {
		case 0:
			for (int i = 0; i < 6; i++) {
				m_panels [i].transform.localScale = Vector3.one;
				Color col = m_spanels [i].GetComponent<Image> ().color;
				col.a = 0;
				m_panels [i].GetComponent<Image> ().color = col;
				coreDrugExpander drug = m_panels[i].GetComponent<coreDrugExpander>();
				drug.enableDrag = false;
				drug.enableEnter = false;
				drug.enableExit = false;
				drug.enableClick = true;
				drug.dragLockType = coreDrugExpander.LockType.horizontal;
				drug.RightClickCaster = m_msc.gameObject;
				drug.SetSnapPos ();
				drug.SetEndDrag (OnEndDragEvent);
				drug.SetDrag (OnDragEvent);
				drug.SetBeginDrag (OnBeginDragEvent);
				drug.SetClick (PointerClick);
				drug.interactable = m_interactable;
				m_panels [i].GetComponent<unitBlockControl> ().SetViewMode (1);
			}
			// Strip offset differs per mode: -50 here, 105 in mode 1.
			m_memberStatusUp.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -50);
			break;
		case 1:
			for (int i = 0; i < 6; i++) {
				m_panels [i].transform.localScale = Vector3.one;
				Color col = m_spanels [i].GetComponent<Image> ().color;
				col.a = 1;
				m_panels [i].GetComponent<Image> ().color = col;
				coreDrugExpander drug = m_panels[i].GetComponent<coreDrugExpander>();
				drug.enableDrag = false;
				drug.enableEnter = false;
				drug.enableExit = false;
				drug.enableClick = true;
				drug.dragLockType = coreDrugExpander.LockType.none;
				drug.RightClickCaster = m_msc.gameObject;
				drug.SetSnapPos ();
				drug.SetEndDrag (OnEndDragEvent);
				drug.SetDrag (OnDragEvent);
				drug.SetBeginDrag (OnBeginDragEvent);
				drug.SetClick (PointerClick);
				drug.interactable = m_interactable;
				m_panels [i].GetComponent<unitBlockControl> ().SetViewMode (2);
			}
			for (int i = 0; i < m_spanels.Length; i++) {
				m_spanels [i].transform.localScale = Vector3.one;
				Color col = m_spanels [i].GetComponent<Image> ().color;
				col.a = 1;
				m_spanels [i].GetComponent<Image> ().color = col;
				coreDrugExpander drug = m_spanels[i].GetComponent<coreDrugExpander>();
				drug.enableDrag = true;
				drug.enableEnter = false;
				drug.enableExit = false;
				drug.enableClick = true;
				drug.dragLockType = coreDrugExpander.LockType.none;
				drug.RightClickCaster = m_msc.gameObject;
				drug.SetEndDrag (OnEndDragEvent);
				drug.SetDrag (OnDragEvent);
				drug.SetBeginDrag (OnBeginDragEvent);
				drug.SetClick (PointerClick);
				m_spanels [i].GetComponent<unitBlockControl> ().SetViewMode (3);
			}
			m_memberStatusUp.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 105);
			break;
		}

		OnDrawUpdate ();

	}
	/// <summary>
	/// Rebuilds the member list: the first six entries are kept as they are. Then every character
	/// with state &gt; 0 not already among those six is appended, in CharaData order. Needs at
	/// least six entries in the list.
	/// </summary>
	public void setBackMember(){
		List<CharaDataSet> chrs = gameDatas.Instance.userData.CharaData;
		List<int> members = gameDatas.Instance.userData.PlayerPartyData.member;
		List<int> newMembers = new List<int>();
		for(int i=0;i<6;i++){
			newMembers.Add (members [i]);
		}
		List<int> tmpms = new List<int> (newMembers);
		for (int i = 0; i < chrs.Count; i++) {
			if (!tmpms.Contains (chrs [i].id) && chrs[i].state>0) {
				newMembers.Add (chrs [i].id);
			}
		}
		gameDatas.Instance.userData.PlayerPartyData.member = newMembers;
	}

	/// <summary>
	/// Refreshes the reserve list first, so the reserve row always reflects current character
	/// states.
	/// </summary>
	public void updateDrugStatus(){
		setBackMember ();
		PlayerPartyDataSet pd = gameDatas.Instance.userData.PlayerPartyData;
		for (int i = 0; i < 6; i++) {
			coreDrugExpander coreDrug = m_panels [i].GetComponent<coreDrugExpander> ();
			if (pd.member [i] != -1) {	//Empty以外なら
				// Member ids are used directly as indexes into CharaData.
				CharaDataSet p = gameDatas.Instance.userData.CharaData [pd.member[i]];
				m_panels [i].GetComponent<unitBlockControl> ().show (p,pd.limitBreak);
				coreDrug.enableDrag = enableExchange;
				coreDrug.enableClick = enableStatusView;
			} else {
					m_panels [i].GetComponent<unitBlockControl> ().hide ();
				coreDrug.enableDrag = false;
				coreDrug.enableClick = false;
			}
			m_panels [i].SetActive (true);
		}
		// Counts the filled reserve entries so the row can be centred.
		int count = 0;
		for (int i = 6; i < pd.member.Count; i++) {
			if (pd.member [i] != -1) {
				count++;
			}
		}
		int idx = 0;
		for (int i = 6; i < 21; i++) {
			if (idx < m_spanels.Length && m_spanels [idx] != null) {
				//6番目以降のメンバで実在する場合（Emptyも含む）
				if (i < pd.member.Count) {
					// Centres count slots 80 wide in a 1280 width; the integer halving happens
					// before the float cast. Example: count 3 gives (1280-240)/2 = 520, so slots
					// land at 520, 600, 680.
					float divx = Mathf.Floor ((float)((1280 - (80 * count)) / 2 + (80 * (idx))));
					m_spanels [idx].GetComponent<unitBlockControl> ().anchoredPosition = new Vector2(divx,2.5f);
					CharaDataSet p = gameDatas.Instance.userData.CharaData [pd.member[i]];
					m_spanels [idx].GetComponent<unitBlockControl> ().show (p,pd.limitBreak);
					m_spanels [idx].SetActive (true);
					coreDrugExpander coreDrug = m_spanels [idx].GetComponent<coreDrugExpander> ();
					coreDrug.enableDrag = enableExchange;
					coreDrug.enableClick = enableStatusView;
				} else {
					//更新しないのでposの再設定は不要
					m_spanels [idx].SetActive (false);
				}
			}
			idx++;
		}
	}
	public void updateStatus(){
		PlayerPartyDataSet pd = gameDatas.Instance.userData.PlayerPartyData;
		for (int i = 0; i < 6; i++) {
			if (pd.member [i] != -1) {
				CharaDataSet p = gameDatas.Instance.userData.CharaData [pd.member[i]];
				m_panels [i].GetComponent<unitBlockControl> ().show (p,pd.limitBreak);
			} else {
					m_panels [i].GetComponent<unitBlockControl> ().hide ();
			}
		}
		for (int i = 0; i < m_spanels.Length; i++) {
			m_spanels[i].SetActive(false);
		}
	}
	/// <summary>
	/// Drops on nothing are ignored. Slot names are matched by prefix: "front" means a party slot
	/// and "back" a reserve slot. The bar itself is matched as "memberStatusUp". The redraw happens
	/// only when the member list actually changed.
	/// </summary>
	public void OnEndDragEvent(coreButtonEventData ev){
		if (ev.selectTargetDrop == null) {
			return;
		}
		PlayerPartyDataSet pd = gameDatas.Instance.userData.PlayerPartyData;
		bool updated = false;
		if (ev.selectTargetDrop.name.IndexOf ("front") == 0) {	//先頭パネルのばあい
			int n = (int)ev.selectTarget.GetComponent<coreDrugExpander> ().DragData;   //Dragしてたオブジェクトの番号
			int nd = (int)ev.selectTargetDrop.GetComponent<coreDrugExpander> ().DragData;  //DropしたオブジェクトのDataID
			// Front onto front: both indexes are party positions, so ChangeMember gets them
			// directly.
			if (nd < 6 && n < 6) {
				pd.ChangeMember (n, nd);    //メンバー変更処理
				updated = true;                     //再描画（pos変更→更新）
			}else if(nd<6 && n>=6){
				pd.SetMember (nd, pd.member [n]);    //メンバー変更処理
				updated = true;                     //再描画（pos変更→更新）
			}
		} else if (ev.selectTargetDrop.name.IndexOf ("back") == 0 || ev.selectTargetDrop.name.Equals("memberStatusUp")) {
			int n = (int)ev.selectTarget.GetComponent<coreDrugExpander> ().DragData;   //Dragしてたオブジェクトの番号
			// A front slot dropped on the reserve area is emptied; reserve-to-reserve drops change
			// nothing.
			if (n < 6) {
				pd.SetMember (n, -1);    //メンバー変更処理
				updated = true;                     //再描画（pos変更→更新）
			}
		}
		if (updated) {
			// Redraw first so slot contents match the new list before the selection flags are
			// compared against chardataId.
			OnDrawUpdate ();        //再描画
			SetSelectUpdate (); 
		}

	}
	public void OnBeginDragEvent(coreButtonEventData ev){
	}
	public void OnDragEvent(coreButtonEventData ev){
	}

	public void Show(){
	}
	public void Hide(){
	}
	/// <summary>
	/// Each front slot jumps to one slot height below and tweens back to y=0. The 0.05 s stagger
	/// means slot 5 starts 0.25 s after slot 0.
	/// </summary>
	public void unitMoveUp(){

		for (int i = 0; i < 6; i++) {
			RectTransform ps = m_panels[i].GetComponent<RectTransform> ();
			Vector2 to = ps.anchoredPosition;
			Vector2 ot = ps.anchoredPosition;
			to.y = -ps.sizeDelta.y;
			ps.anchoredPosition = to;
			ot.y = 0;
			ps.DOAnchorPos (ot, UIMod.Settings.Instance.Duration(0.3f)).SetDelay (0.05f * i).SetEase (Ease.OutCubic);
		}
	}
	/// <summary>
	/// Reverse of unitMoveUp: slots snap to 0 and slide down by their own height together, with no
	/// stagger.
	/// </summary>
	public void unitMoveDown(){
		for (int i = 0; i < 6; i++) {
			RectTransform ps = m_panels [i].GetComponent<RectTransform> ();
			Vector2 to = ps.anchoredPosition;
			Vector2 ot = ps.anchoredPosition;
			Vector2 sizeDelta = ps.sizeDelta;
			to.y = 0;
			ps.anchoredPosition = to;
			ot.y = -sizeDelta.y;
			ps.DOAnchorPos (ot, UIMod.Settings.Instance.Duration(0.2f)).SetEase (Ease.Linear);
		}
	}
	/// <summary>
	/// Activates the reserve bar and grows its height from 0 to 70 at a fixed 1280 width.
	/// </summary>
	public void unitSubMoveUp(){
			statusUp.SetActive (true);
			RectTransform ct = statusUp.GetComponent<RectTransform> ();
			ct.sizeDelta = new Vector2 (1280, 0);
			ct.DOSizeDelta (new Vector2 (1280, 70), UIMod.Settings.Instance.Duration(0.5f)).SetEase (Ease.OutCubic);
	}
	/// <summary>
	/// Only an active bar is shrunk; unitSubMoveEnd hides it once the tween completes.
	/// </summary>
	public void unitSubMoveDown(){

		if (statusUp.activeSelf) {
			RectTransform ct = statusUp.GetComponent<RectTransform> ();
			ct.sizeDelta = new Vector2 (1280, 70);
			ct.DOSizeDelta (new Vector2 (1280, 0), UIMod.Settings.Instance.Duration(0.2f)).SetEase (Ease.Linear).OnComplete (unitSubMoveEnd);
		}
	}
	public void unitSubMoveEnd(){
		statusUp.SetActive (false);
	}
	/// <summary>
	/// Start of a view change. Mode 0 redraws, applies the viewModeMember layout and slides the
	/// slots in. Modes 1 and 4 slide out only when viewModeMember is non-zero. Modes 2, 3 and 5
	/// always slide out.
	/// </summary>
	public void onViewMode(int m){
		viewMode = m;
		switch (viewMode) {
		case 0:
			OnDrawUpdate ();
			SetViewMode(viewModeMember);
			unitSubMoveDown ();
			unitMoveUp ();
			isExchange = false;
			break;
		case 1:
			if (viewModeMember != 0) {
				unitSubMoveDown ();
				unitMoveDown ();
			}
			break;
		case 2:
			unitSubMoveDown ();
			unitMoveDown ();
			break;
		case 3:
			unitSubMoveDown ();
			unitMoveDown ();
			break;
		case 4:
			if (viewModeMember != 0) {
				unitSubMoveDown ();
				unitMoveDown ();
			}
			break;
		case 5:
			unitSubMoveDown ();
			unitMoveDown ();
			isExchange = false;
			break;
		}

	}
	/// <summary>
	/// End of a view change. Mode 2 switches to the exchange layout (style 1), shows the reserve
	/// bar and sets isExchange. Modes 1, 3 and 4 return to a front-only layout without the bar.
	/// Mode 3 also rewrites viewMode to 1 afterwards.
	/// </summary>
	public void onViewModeend(int m){
		viewMode = m;
		switch (viewMode) {
		case 1:
			if (viewModeMember != 0) {
				SetViewMode (0);
				// Hides the bar at once rather than tweening it.
				unitSubMoveEnd();
				unitMoveUp ();
			}
			isExchange = false;
			break;
		case 2:
			SetViewMode (1);
			unitSubMoveUp ();
			unitMoveUp ();
			isExchange = true;
			break;
		case 3:
			SetViewMode (0);
			unitSubMoveEnd ();
			unitMoveUp ();
			// Stored as 1 after finishing, so later checks of viewMode see mode 1, not 3.
			viewMode = 1;
			isExchange = false;
			break;
		case 4:
			if (viewModeMember != 0) {
				SetViewMode (viewModeMember);
				unitSubMoveEnd ();
				unitMoveUp ();
			}
			isExchange = false;
			break;
		}
	}
}
