/*
 * Drives a dungeon door action. ActionInit takes shared dungeon state from the DungeonControl
 * object, finds the door's inside and outside map cells, locks or unlocks the direction between
 * them, and restores the stored open state. If the action is active, a coroutine then applies the
 * lock state once and loads the sound clips. While the player is in the trigger, an unlocked door
 * opens toward the side entered from. A locked door with a hidden switch also opens if a required
 * item is in stock. Lock changes go through the player motor, which calls LockUnlockProc back to
 * animate the switch and record map changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActDoorControl : MonoBehaviour
{
	public	string				switchAnimParam = "switching";
	public	string				hideObjsName = "HideObjs";

	private	GameObject			player;
	private	P_Motor6			pm6;
	private	Animator			pAnimator;
	private	DGData				dGData;
	private Renderer			ren = null;

	public	NTActDoor			actDoor = new NTActDoor();
	public	GameObject			doorObj;
	public	GameObject			switchObj;
	public	string				open1AnimParam;
	public	string				open2AnimParam;
	public	string				open11AnimParam;
	public	string				open12AnimParam;
	public	string				open1Anim;
	public	string				open2Anim;
	private	NTDirConvert		playerDir = new NTDirConvert();

	private GameObject			dc;
	private	DCData				dCData;
	private	Animator			sAnimator = null;
	private	Animator			dAnimator = null;
	public	GameObject			hideObj;

	private	GameObject			parent;

	private	NTPositionXZ		doorXZ = new NTPositionXZ( 0, 0 );
	private NTPositionXZ		ioPos = new NTPositionXZ( 0, 0 );

	private	bool				initFlg;
	private bool				initOpenFlg;
	private	int					initCount;
	private	bool				lockFlg;
	private	bool				inoutFlg;
	private	int					inDir;
	private bool				itemFlg;
	private int					insideMapNo;
	private int					outsideMapNo;
	private int					insideDir;
	private int					outsideDir;
	private int					openType;
	private BoxCollider[]		bcs;

	private int					ioxz;
	private GameObject			hideObjs;

	public	string				doorSE = string.Empty;
	public	string				switchSE = string.Empty;
	private List<AudioClip>		acSE = new List<AudioClip>();
	private AudioSource			asSE = null;
	private	bool				playSEFlg;
	
	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// The order matters. CheckInOut needs bcs with at least two BoxColliders, and DirSet uses the
	/// ioxz it computes. DirChange and OpenTypeCheck need DirSet's cell numbers. StateOpen needs
	/// the animation names from OpenTypeCheck and an Animator on doorObj.
	/// </summary>
	public void ActionInit()
	{
		// While initFlg is true, LockUnlock asks for no player animation and OpenClose does not
		// raise actionEndFlg. initCount counts finished init passes; sounds play only once it is
		// above zero.
		initFlg = true;
		initCount = 0;

		dc = GameObject.Find("DungeonControl");
		dCData = dc.GetComponent<DCData>();
		dGData = dCData.dGData;
		player = dGData.playerObject;
		pm6 = dCData.pm6;
		pAnimator = dCData.pAnimator;

		bcs = GetComponents<BoxCollider>();

		CheckInOut();

		if( doorObj != null )
		{
			dAnimator = doorObj.GetComponent<Animator>();
		}

		if( switchObj != null )
		{
			sAnimator = switchObj.GetComponent<Animator>();
		}

		if( hideObj != null )
		{
			ren = hideObj.GetComponent<MeshRenderer>();
			hideObjs = hideObj.transform.FindChild( hideObjsName ).gameObject;
		}

		// Makes the first switch animation after init run at speed 10, so the switch snaps
		// straight to its state.
		initOpenFlg = true;

		DirSet();
		DirChange();
		OpenTypeCheck();
		StateOpen();

		// Only active doors start the init coroutine. For inactive doors initCount stays 0, so
		// they never play sounds here.
		if( actDoor.data.actionActive == true )
		{
            StartCor();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Once the coroutine has done its pass (initCount above 0), the enumerator is stopped and
		// cleared, so this check stops firing.
		if( initCount > 0 && cor != null )
		{
			StopCor();
		}
	}

	private IEnumerator cor = null;
	private void StartCor()
	{
		cor = ActDoorInit();
		StartCoroutine( cor );
	}

	private void StopCor()
	{
		StopCoroutine( cor );
		cor = null;
	}

	private	IEnumerator	ActDoorInit()
	{
		for( ; ; )
		{
			// On the first pass a lock state is applied at once. The initial lock flag is used
			// when the dungeon is ready, procSwitch isn't 200, initType is 1 and mapPlayType is at
			// most 1; otherwise the saved lockFlg is used.
			if( dCData.procSwitch != 200 && dGData.initFlg == true && initCount == 0 )
			{
				EnableDisableHide();
				GetSEObj();
				if( actDoor.data.initType == 1 && dGData.mapPlayType <= 1 )
				{
					LockUnlock( actDoor.data.lockFlgInit );
				}
				else
				{
					LockUnlock( actDoor.data.lockFlg );
				}
				initCount ++;
				initFlg = false;
				break;
			}

			if( initCount == 0 )
			{
				EnableDisableHide();
				GetSEObj();
				LockUnlock( actDoor.data.lockFlg );
				initCount ++;
				initFlg = false;
				break;
			}

			yield return null;
		}

		yield return null;
	}

	private	void	GetSEObj()
	{
		// Clips are appended door first, then switch, and SEPlay indexes this list. If doorSE is
		// empty, the switch clip sits at index 0.
		if( ( asSE = GetComponent<AudioSource>() ) != null )
		{
			asSE.playOnAwake = false;
			asSE.loop = false;
			if( doorSE != string.Empty )
			{
				acSE.Add( binaryLoad.AudioLoad( dCData.soundPath + doorSE + dCData.soundExtension, binaryLoad.LoadType.Auto ) );
			}
			if( switchSE != string.Empty )
			{
				acSE.Add( binaryLoad.AudioLoad( dCData.soundPath + switchSE + dCData.soundExtension, binaryLoad.LoadType.Auto ) );
			}
		}
	}

	public	void	CheckInOut()
	{
		// For each axis, the distance between the first two box collider centres is divided by 3
		// and truncated. E.g. centres 6 apart in x and 0 in z give (2,0), so ioxz is 2; when x
		// truncates to 0, the z value is used.
		ioPos.XZSet( (int)( Mathf.Abs( bcs[0].center.x-bcs[1].center.x ) / 3f ),
					 (int)( Mathf.Abs( bcs[0].center.z-bcs[1].center.z ) / 3f ) );
		ioxz = ( ioPos.x <= 0 ) ? ioPos.z : ioPos.x;		// 入口開始方向なら
	}

	public	void	OpenTypeCheck()
	{
		// openType is a bit mask built from both cells' direction bits and the door's y rotation.
		// Any of the low four bits picks the alternate first opening animation, and any of the
		// next four the alternate second. Each swap happens only when that parameter name is
		// longer than one character.
		openType = actDoor.OpenTypeCheck( dGData.mapData[outsideMapNo].directBit,
										  dGData.mapData[insideMapNo].directBit,
										  transform.eulerAngles.y );
		if( ( openType & ( 0x01|0x02|0x04|0x08 ) ) != 0 && open11AnimParam.Length > 1 )
		{
			open1Anim = open11AnimParam;
		}
		else
		{
			open1Anim = open1AnimParam;

		}

		if( ( openType & ( 0x10|0x20|0x40|0x80 ) ) != 0 && open12AnimParam.Length > 1 )
		{
			open2Anim = open12AnimParam;
		}
		else
		{
			open2Anim = open2AnimParam;
		}
	}

	public	void	DirSet()
	{
		// The inside cell comes from the action position. The outside cell is derived by NTActDoor
		// from that position, the rotation and ioxz.
		insideMapNo = actDoor.data.actionPosition.xz.XZ2No();
		doorXZ.NTXZSet( actDoor.data.actionPosition.xz );
		outsideMapNo = actDoor.ActOutsideMapNo( doorXZ, transform.eulerAngles.y, ioxz );
		
		inDir = actDoor.ActDir( transform.eulerAngles.y );

		// The outside cell gets the opposite direction bit: 1 pairs with 4, and 2 pairs with 8.
		// Any other inDir leaves insideDir and outsideDir as they were.
		switch( inDir )
		{
		case 1 :
			insideDir = 1; outsideDir = 4; break;
		case 2 :
			insideDir = 2; outsideDir = 8; break;
		case 4 :
			insideDir = 4; outsideDir = 1; break;
		case 8 :
			insideDir = 8; outsideDir = 2; break;
		}
		
		inDir = 0;		/// 入ったか否かの判定に使用するのでリセット
	}

	public	void	DirChange()
	{
		// doorState 0 (closed) locks the shared edge in both cells. Any other state unlocks it.
		if( actDoor.data.doorState == 0 )
		{
			dGData.mapData[insideMapNo].LockDir( insideDir );
			dGData.mapData[outsideMapNo].LockDir( outsideDir );
		}
		else
		{
			dGData.mapData[insideMapNo].UnlockDir( insideDir );
			dGData.mapData[outsideMapNo].UnlockDir( outsideDir );
		}
	}

	public	void	StateOpen()
	{
		// Speed 10 makes a restored open state reach its end pose quickly. OpenClose uses speed 1
		// for normal opening.
		dAnimator.speed = 10f;
		switch( actDoor.data.doorState )
		{
		case 1 :
			dAnimator.SetBool( open1Anim, true );
			break;
		case 2 :
			dAnimator.SetBool( open2Anim, true );
			break;
		}
	}

	public	void	EnableDisableHide()
	{
		if( hideObj != null )
		{
			// The hide object is shown only when it is active and hideFlg is set. Any other case
			// hides it and clears hideFlg.
			if( hideObj.activeSelf == true && actDoor.data.hideFlg == true )
			{
				EnableHide();
			}
			else
			{
				DisableHide();
			}
		}
	}

	public	void	EnableHide()
	{
		// ren is assigned in ActionInit only when hideObj is set, so these two methods need a hide
		// object.
		ren.enabled = true;
		actDoor.data.hideFlg = true;
		if( hideObjs != null && hideObj.activeSelf == false )
		{
			hideObjs.SetActive( true );
		}
	}

	public	void	DisableHide()
	{
		ren.enabled = false;
		actDoor.data.hideFlg = false;
		if( hideObjs != null && hideObj.activeSelf == true )
		{
			hideObjs.SetActive( false );
		}
	}

	public	void	OpenClose( bool inoutFlg )
	{
		// actionFlg and actionType are raised for the length of this call and cleared at its end.
		// A door with state above 0 keeps its state; only the map locks are reapplied.
		dGData.actionFlg = true;
		dGData.actionType = actDoor.head.actionType;
		if( actDoor.data.hideFlg == true )			// 隠すアクションが在れば
		{
			DisableHide();							// 開けたら消す
		}
		if( actDoor.data.doorState <= 0 )
		{
			dAnimator.speed = 1f;
			// inoutFlg true opens with the first animation and state 1; false opens with the
			// second and state 2. The sound waits until init has finished.
			if( inoutFlg == true )
			{
				dAnimator.SetBool( open1Anim, true );
				actDoor.data.doorState = 1;
				if( initCount > 0 )
				{
					SEPlay( 0 );
				}
			}
			else
			{
				dAnimator.SetBool( open2Anim, true );
				actDoor.data.doorState = 2;
				if( initCount > 0 )
				{
					SEPlay( 0 );
				}
			}
		}
		DirChange();
		dGData.actionType = 0;
		dGData.actionFlg = false;
		if( initFlg == false )
		{
			dGData.actionEndFlg = true;
		}
	}

	/// <summary>
	/// Callback run by the player motor after LockUnlock. It stores the pending lock flag and plays
	/// clip index 1 once init is done.
	/// </summary>
	public void LockUnlockProc()
	{
		actDoor.data.lockFlg = lockFlg;
		if( initCount > 0 )
		{
			SEPlay( 1 );
		}
		if( switchObj  != null && sAnimator != null && switchObj.activeSelf == true )
		{
			if( initOpenFlg == true )
			{
				sAnimator.speed = 10f;
				initOpenFlg = false;
			}
			else
			{
				sAnimator.speed = 1f;
			}
			sAnimator.SetBool( switchAnimParam, actDoor.data.lockFlg );		// 施錠等の見た目を変える
		}

		if( actDoor.data.lockFlg == true && actDoor.data.doorState > 0 )	// ドアが開いていたら閉め
		{
			OpenClose( false );
		}

		// mapNo other than -1 names a linked map action. The new lock state is passed through
		// actChange to DCData.ActionChange, but not while initFlg is set.
		if( actDoor.data.mapNo != -1 && initFlg == false )					// マップ変更してたら
		{
			dCData.actChange.SetMapNo( actDoor.data.mapNo );				// 反映させる
			dCData.actChange.SetMapActionIndex( actDoor.data.mapActionIndex );
			dCData.actChange.SetMapActionType( actDoor.head.actionType );
			dCData.actChange.SetLockFlg( actDoor.data.lockFlg );
			dCData.actChange.SetActiveFlg( true );
			dCData.ActionChange();
		}
		if( initFlg == false )
		{
			dGData.actionEndFlg = true;
		}

		if( switchObj  != null && sAnimator != null && switchObj.activeSelf == true )
		{
			// Resets switch speed after a fast first animation, so later toggles animate normally.
			sAnimator.speed = 1f;
		}
	}

	void	LockUnlock( bool fl )
	{
		dGData.actionFlg = true;
		dGData.actionType = actDoor.head.actionType;
		dGData.actionDir = actDoor.data.switchDir;
		// The wanted state is kept in a field because LockUnlockProc is handed to the motor as a
		// callback with no arguments.
		lockFlg = fl;
		if( initFlg == true )
		{
			dGData.actionPlayerAnim = false;
		}
		else
		{
			dGData.actionPlayerAnim = true;
		}
		pm6.ActionMoveReach( LockUnlockProc );
	}

	private	bool	itemCheck()
	{
		// itemNo -1 needs no item. Otherwise the first matching inventory entry with count[1]
		// above 0 loses one and the use is logged. It returns false when no entry has stock, and
		// callers test it last because of this side effect.
		itemFlg = false;
		if( actDoor.data.itemNo == -1 )
		{
			itemFlg = true;
		}
		else
		{
			List<ItemDataSet> idat = dCData.ut.FindAll( a=>a.index == actDoor.data.itemNo );
			if( idat != null )
			{
				for( int cnt = 0; cnt < idat.Count; cnt++ )
				{
					if( idat[cnt].count[ 1 ] > 0 )
					{
						itemFlg = true;
						idat[cnt].SubCount( 1, 1 );
						dCData.inputDGMNC.DispInfoLogUse( idat[cnt].name, 1 );
						break;
					}
				}
			}
		}
		return itemFlg;
	}

	void OnTriggerStay( Collider other )
	{
		// procSwitch is set to 1 after opening, which stops this from repeating while the player
		// stays inside.
		if( dGData != null && dGData.actionFlg == false && dGData.inputWaitFlg == false &&
			actDoor.data.actionActive == true && actDoor.data.procSwitch == 0 )
		{
			parent = other.gameObject;
			if( parent == player )
			{
				if( actDoor.data.lockFlg == false )		// 解錠中なら
				{
					// Values of 10 or more mean the outside side, and the direction is the value
					// minus 10. E.g. 12 gives the outside side with direction 2; 4 gives the
					// inside side with direction 4.
					inDir = actDoor.ActDirCheck( actDoor.data.actionPosition.xz,
												 dGData.nextPosition.xz, transform.eulerAngles.y );
					inoutFlg = ( inDir < 10 ) ? true : false;
					inDir = ( inDir >= 10 ) ? inDir-10 : inDir;
					OpenClose( inoutFlg );
					actDoor.data.procSwitch = 1;
				}
				else
				{
					// A locked door whose switch is visible can't be opened with an item here; it
					// must be toggled through the switch.
					if( switchObj.activeInHierarchy == false && itemCheck() == true )
					{
						inDir = actDoor.ActDirCheck( actDoor.data.actionPosition.xz,
													 dGData.nextPosition.xz, transform.eulerAngles.y );
						inoutFlg = ( inDir < 10 ) ? true : false;
						inDir = ( inDir >= 10 ) ? inDir-10 : inDir;
						OpenClose( inoutFlg );
						actDoor.data.procSwitch = 1;
					}
				}
			}
		}
	}

	void OnTriggerExit( Collider other )
	{
	}

	void OnOffOnTriggerEnter( Collider collider )
	{
	}

	void OnOffOnTriggerStay( Collider collider )
	{
		// procSwitch2 latches one toggle per action key press. It re-arms once actionKeyFlg goes
		// false.
		if( actDoor.data.procSwitch2 == 0 )
		{
			if( actDoor.data.actionActive == false )
			{
				return;
			}

			parent = collider.gameObject;
			if( parent == player )
			{
				playerDir.Set( dGData.playerDir );
				// Toggles when the door is locked. When unlocked, it toggles only with a nonzero
				// switchType, so switchType 0 can't relock from the switch.
				if( ( ( actDoor.data.lockFlg == true ) ||
						( actDoor.data.lockFlg == false && actDoor.data.switchType != 0 ) )&&	// 閉まってたら見た目チェンジ
							dGData.actionKeyFlg == true && itemCheck() == true )
				{
					LockUnlock( ! actDoor.data.lockFlg );
					actDoor.data.procSwitch2 = 1;
				}
			}

			return;
		}

		if( dGData.actionKeyFlg == false && actDoor.data.procSwitch2 == 1 )
		{
			actDoor.data.procSwitch2 = 0;
		}
	}

	void OnOffOnTriggerExit( Collider collider )
	{
	}

	/// <summary>
	/// Plays nothing when the door has no AudioSource or no clip at acNo.
	/// </summary>
	private	void	SEPlay( int acNo )
	{
		if( asSE == null || acNo >= acSE.Count )
		{
			return;
		}
		// Stopping first makes a fast second trigger restart the clip instead of overlapping it.
		asSE.Stop();
		asSE.loop = false;
		asSE.clip = acSE[acNo];
		asSE.Play();
	}
}
