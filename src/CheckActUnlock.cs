/*
 * When the assigned player leaves this object's trigger, it calls ActionPlay on the
 * ActUnlockControl that Start fetched from the assigned unlock object.
 */
using UnityEngine;

public class CheckActUnlock : MonoBehaviour
{
    //プレイヤーオブジェクトをアタッチ
    public GameObject player;
    //アクトアンロックオブジェクトをアタッチ
    public GameObject actUnlockObj;
    //アクトアンロックコントロールスクリプト
    private ActUnlockControl actUnlockControl;
    //接触オブジェクト
    private GameObject parent;

    // Use this for initialization
    void Start()
    {
        //アクトアンロック取得
        actUnlockControl = actUnlockObj.GetComponent<ActUnlockControl>();
    }

    /// <summary>
    /// Other colliders leaving the trigger are stored in parent but cause nothing, because only the
    /// exact player object passes the comparison.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        //接触オブジェクト取得
        parent = other.gameObject;

        //プレイヤーだったら
        if (parent == player)
        {
            //アンロック発動
            actUnlockControl.ActionPlay();
        }
    }
}
