/*
 * Switches renderers, not objects, when the object named "Player Prefab" enters this trigger. Type
 * 0 enables LOD_A and LOD_A_1, and type 1 also disables LOD_B. There is no exit handler, so the
 * change stays after the player leaves.
 */
using UnityEngine;
/*
　エリア判定のテクスチャ切り替え　グラス付き
*/
public class easyLODgl : MonoBehaviour {
	public GameObject player;
	public GameObject LOD_A;
	public GameObject LOD_A_1;
	public GameObject LOD_B;

	public int LODType;
	//0:エリア入場時A,A_1のRendererをオン
	//1:エリア入場でA,A_1のRendererをオン、BのRendererをオフ

	GameObject parent;
	
	void Start(){
		ActionInit();
	}
	
	public void ActionInit(){
		player = GameObject.Find("Player Prefab");
	}
	
	void Update () {
	}
	
	void OnTriggerEnter(Collider other){
		parent = other.gameObject;
		if(parent == player){
			if(LODType == 0){
				LOD_A.GetComponent<Renderer>().enabled = true;
				LOD_A_1.GetComponent<Renderer>().enabled = true;
			}
			if(LODType == 1){
				LOD_A.GetComponent<Renderer>().enabled = true;
				LOD_A_1.GetComponent<Renderer>().enabled = true;
				LOD_B.GetComponent<Renderer>().enabled = false;
			}
		}
	}
}
