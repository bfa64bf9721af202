/*
 * Bobs the object between its starting height and that height plus Wave, while keeping x and z as
 * they are.
 */
using UnityEngine;
/*
　元オブジェクトのY軸位置、PingPongを基準に上下動
*/
public class easyPingpong : MonoBehaviour {
	public float Wave;
	public float speed;
	private float Vy;

	// Use this for initialization
	void Start () {
		Vy = transform.position.y;
	}

	// 上下動処理
    void Update (){
		float f1 = Time.time  * speed;
        // With Wave 2 and speed 1, at time 3 PingPong gives 1, so y is the start height plus 1.
        transform.position = new Vector3(transform.position.x,Mathf.PingPong(f1,Wave) + Vy,transform.position.z);
	}
}
