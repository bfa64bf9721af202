/*
 * Toggles an Animator bool (switchAnimParam) while the player object from DGData stands in this
 * trigger. On entry it sets the bool, first restarting HealOn from the beginning if that state is
 * already playing. While the player stays, the bool is cleared once HealOn is current, and leaving
 * clears it as well. Entries are ignored while DGData's actionFlg or inputWaitFlg is set.
 * ActionInit needs a "DungeonControl" object holding DCData with DGData already assigned.
 */
using UnityEngine;
/*
　エリア入場時にBoolパラメーター切り替え
*/
public class easySwitching : MonoBehaviour {
	//0:エリア入場時にBoolを切り替え ステート　HealOn/HealIdle

	GameObject dc;
	DCData dCData;
	DGData dGData;

	public GameObject player;

	GameObject parent;
	Animator anim;						// キャラクターにアタッチされるアニメーター
	public bool rooping;				// エリア内にいて切り替えを続ける状態にする
	AnimatorStateInfo stateInfo;		// アニメーター遷移状態参照用
	public string switchAnimParam = "switching";	// MotionのBoolパラメータ名
	int animIndex = 0;
	int healIdle;
	int healOn;
	int heatOff;

	void Start(){
		ActionInit();
	}
	
	public void ActionInit(){
		dc = GameObject.Find("DungeonControl");
		dCData = dc.GetComponent<DCData>();
		dGData = dCData.dGData;
		player = dGData.playerObject;
		anim = GetComponent<Animator>();
		// State hashes are compared on the "Base Layer" index found here.
		animIndex = anim.GetLayerIndex("Base Layer");
		healIdle = Animator.StringToHash("HealIdle");
		healOn = Animator.StringToHash("HealOn");
		heatOff = Animator.StringToHash("HealOff");
	}
	
	void OnTriggerEnter(Collider other){
		if(dGData.actionFlg || dGData.inputWaitFlg)
			return;
		parent = other.gameObject;
		if(parent == player){
			// エリアに入ったらBoolのオンオフを切り替える
			stateInfo = anim.GetCurrentAnimatorStateInfo(animIndex);
			// Restarting HealOn at time 0 makes a repeated entry replay the state from its
			// beginning.
			if(stateInfo.shortNameHash == healOn)
				anim.Play(healOn, animIndex, 0f);
			anim.SetBool(switchAnimParam, true);
		}
	}
	void OnTriggerStay(Collider other){
		parent = other.gameObject;
		if(parent == player){
			// エリアに入ったままのときはHealOnステートでBoolをオフにする
			stateInfo = anim.GetCurrentAnimatorStateInfo(animIndex);
			// The bool is held only until HealOn becomes the current state.
			if(stateInfo.shortNameHash == healOn)
				anim.SetBool (switchAnimParam, false);
		}
	}
	void OnTriggerExit(Collider other){
		parent = other.gameObject;
		if(parent == player){
			anim.SetBool(switchAnimParam, false);
		}
	}
}
