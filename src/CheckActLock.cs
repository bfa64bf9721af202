/*
 * When a collider leaves this object's trigger and that collider's object is the assigned player,
 * it calls ActionPlay on the ActLockControl that Start fetched from the assigned lock object.
 */
using UnityEngine;

public class CheckActLock : MonoBehaviour
{
    //プレイヤーオブジェクトをアタッチ
    public GameObject player;
    //アクトロックオブジェクトをアタッチ
    public GameObject actLockObj;
    //アクトロックコントロールスクリプト
    private ActLockControl actLockControl;
    //接触オブジェクト
    private GameObject parent;

    // Use this for initialization
    void Start()
    {
        //アクトロック取得
        actLockControl = actLockObj.GetComponent<ActLockControl>();
    }

    /// <summary>
    /// Runs on exit, not entry, so the lock starts only after the player has left the trigger
    /// volume.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        //接触オブジェクト取得
        parent = other.gameObject;

        //プレイヤーだったら
        if (parent == player)
        {
            //ロック発動
            actLockControl.ActionPlay();
        }
    }
}
