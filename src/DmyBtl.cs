/*
 * Ends a battle by itself: one second after Start it records a "Win" result on the shared battle
 * info and closes the scene once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using UnityEngine.UI;


public class DmyBtl : MonoBehaviour 
{
	void Start () 
	{
		tm = 0.0f;
		initFlg = false;
	}
	
	void Update () 
	{
		// endFlg keeps the result from being reported again.
		if (!initFlg && !endFlg)
		{
			tm += Time.deltaTime;

            if (tm > waitTime)
			{
				endFlg = true;
                //勝利判定します。
                gameDatas.Instance.userData.GameData.battleInfo.SetBattleResult("Win");
                gameDatas.Instance.userData.GameData.battleInfo.SceneEnd();
			}
		}
	}
    
	float tm;
	float waitTime = 1.0f;
	bool initFlg = true;
	bool endFlg;
}
