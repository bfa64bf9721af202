/*
 * Places the player at the floor's start when its action is active. It sets the current
 * directional light, then gets a start position and direction from NTActPlayerInit and passes them
 * through DGData to P_Motor6.ActionPlayerInit, whose completion callback does nothing.
 */
using UnityEngine;

[System.Serializable]

public class ActPlayerInitControl : MonoBehaviour {
	public GameObject player;

	P_Motor6 pm6;
	Animator pAnimator;
	DGData dGData;				// DGのデータクラス

	GameObject dc;
	DCData dCData;
	public NTActPlayerInit actPlayerInit = new NTActPlayerInit();

	// アクション初期化
	public void ActionInit() {
		dc = GameObject.Find("DungeonControl");
		dCData = dc.GetComponent<DCData>();
		dGData = dCData.dGData;
		pm6 = dCData.pm6;
		pAnimator = dCData.pAnimator;
		if (actPlayerInit.data.actionActive) {
			ActPlayerInitInfo();
			ActPlayerInitInit();
		}
	}

	// 灯り情報の設定　即時処理
	void ActPlayerInitInfo() {
		dCData.CurrentDirLight = actPlayerInit.data.dirLight;
	}

	// Player設定初期化
	// アクション初期化処理
	void ActPlayerInitInit() {
		NTPosition nTP = new NTPosition(-1 , -1);
		// アクションフラグON、アクションタイプ設定
		dGData.actionFlg = true;
		dGData.actionType = actPlayerInit.head.actionType;
		// 昇降時の到着ポイントから回転方向を求めるような考慮は不要
		int startPoint = actPlayerInit.GetStartPosition(nTP);
		// ゴール座標　プレイヤーモーター
		dGData.actionTargetPoint.NTPSet(nTP);
		dGData.actionTargetPoint.VTSet();
		dGData.actionDir = startPoint;
		pm6.ActionPlayerInit(new P_Motor6.ActionMove(ActPlayerInitProc));
	}

	void ActPlayerInitProc() {
	}
}
