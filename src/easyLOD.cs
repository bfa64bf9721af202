/*
 * Swaps level-of-detail objects when the object named "Player Prefab" enters or leaves this
 * trigger. Type 0 shows LOD_A while the player is inside, type 1 hides LOD_B while inside, and
 * other types do nothing.
 */
using UnityEngine;
/*
　エリア判定のテクスチャ切り替え
*/
public class easyLOD : MonoBehaviour {
	public GameObject player;
	public GameObject LOD_A;
	public GameObject LOD_B;

	public int LODType;
	//0:エリア入場でAをオン、退場でAをオフ
	//1:エリア入場でBをオフ、退場でBをオン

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
		// Only the object found in ActionInit counts; any other collider leaves both objects as
		// they are.
		parent = other.gameObject;
		if(parent == player){
			if(LODType == 0)	LOD_A.SetActive(true);
			if(LODType == 1)	LOD_B.SetActive(false);
		}
	}

	void OnTriggerExit(Collider other){
		parent = other.gameObject;
		if(parent == player){
			if(LODType == 0)	LOD_A.SetActive(false);
			if(LODType == 1)	LOD_B.SetActive(true);
		}
	}
	
}
