/*
 * Gives lazy access to the scene's single T. The first Instance read searches the scene with
 * FindObjectOfType and caches the result; if none is found it stays null and each later read
 * searches again.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    /// <summary>
    /// インスタンス
    /// </summary>
    protected static T instance;
    /// <summary>
    /// インスタンスがシーン上にいるかを返す
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // シーン上の全てのゲームオブジェクトから探し出す
                instance = (T)FindObjectOfType(typeof(T));
            }

            return instance;
        }
    }

}
