/*
 * Drives a loading bar from four progress values in perDat. LoadGuageStart seeds them from
 * procSwitch: 10 gives 0, 0, 100, 100, and any other value gives 0, 100, 0, 0. It then shows the
 * gauge and restarts the coroutine. Each frame the coroutine averages the four values into a
 * percent and moves the bar to -990 + 9.8 × percent on x, so 50 percent puts it at -500. It relies
 * on loadInc and the bar's y and z, which Start sets. Once CheckEnd succeeds the coroutine sets
 * endFlg, and the next Update stops the coroutine and hides the gauge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//最初のデータ読み込みのためのローディング演出
public class LoadGuageControl : MonoBehaviour
{
    //ローディングゲージのオブジェクト
    public GameObject loadGuageObject;
    //ゲージのバーオブジェクト
    public GameObject loadPlaneObject;
    //データ
    public List<float> perDat = new List<float> { 0, 0, 0, 0 };
    //スイッチ
    public int procSwitch;

    //ゲージの上がるパーセント
    private float loadGuage = 0;
    //ゲージのスタートのポジション
    private float loadStart = -990.0f;
    //ゲージのストップのポジション
    private float loadEnd = -10.0f;
    //ゲージの移動量計算用
    private float loadInc;
    //現在位置の情報
    private float loadNow;
    //コルーチン
    private IEnumerator ldcor;
    //ゲージのバーの位置情報
    private Vector3 loadPlane;
    //終了スイッチ
    private bool endFlg;

    // Use this for initialization
    void Start()
    {
        //移動量計算量計算
        loadInc = Mathf.Abs(loadStart - loadEnd) / 100.0f;
        //ゲージのバーの座標
        loadPlane = new Vector3(loadPlaneObject.transform.localPosition.x, loadPlaneObject.transform.localPosition.y, loadPlaneObject.transform.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {
        //終了スイッチを見る
        if (endFlg)
        {
            //コルーチンを終了させる
            StopCor();
        }
    }

    //外部スクリプトから呼び出される初期化関数
    public void LoadGuageStart()
    {
        //処理スイッチがリストの初期仕様の場合
        if (procSwitch == 10)
        {
            //リストロードの終了
            perDat[0] = 0.0f;
            //リストロードの終了
            perDat[1] = 0.0f;
            //リストロードの終了
            perDat[2] = 100.0f;
            //リストロードの終了
            perDat[3] = 100.0f;
        }
        else
        {
            //リストロードの開始
            perDat[0] = 0.0f;
            //リストロードの開始
            perDat[1] = 100.0f;
            //リストロードの開始
            perDat[2] = 0.0f;
            //リストロードの開始
            perDat[3] = 0.0f;
        }

        //ゲージの上がるパーセント量の初期化
        loadGuage = 0;
        //現在位置をスタートに
        loadNow = loadStart;
        //ローディングゲージのオブジェクトを有効化
        loadGuageObject.SetActive(true);

        //コルーチンが有効なら
        if (ldcor != null)
        {
            //コルーチンの動作を停止させる
            StopCoroutine(ldcor);
            //コルーチンを中止してNULL
            ldcor = null;
        }
        //コルーチンの再生成を行う
        ldcor = LoadGuage();
        //コルーチンの再生開始
        StartCoroutine(ldcor);
    }

    //コルーチンとローディングゲージを処理停止
    void StopCor()
    {
        //終了スイッチを切る
        endFlg = false;

        //コルーチンが有効なら
        if (ldcor != null)
        {
            //コルーチンの動作を停止させる
            StopCoroutine(ldcor);
            //コルーチンを中止してNULL
            ldcor = null;
        }
        //ローディングゲージを非表示にする
        loadGuageObject.SetActive(false);
    }

    //データのロードが終わったかの判定
    private bool CheckEnd()
    {
        //ゲージのパーセント量が100以下で尚且つ現在パーセント量が100以下の場合はfalse
        if (loadGuage != 100 && perDat[0] + perDat[1] + perDat[2] + perDat[3] != perDat.Count * 100)
        {
            // Stays false while the average is not exactly 100 and the four values do not add up
            // to 400. For example, 0, 100, 100, 100 adds up to 300, which is 75 percent.
            return false;
        }
        else
        {
            // Reached when either test shows 100 percent. The coroutine then raises endFlg, and
            // Update shuts the gauge down on the next frame.
            return true;
        }
    }

    //コルーチンと処理を行う
    private IEnumerator LoadGuage()
    {
        //処理を繰り返す
        while (true)
        {
            //ローディング画像の表示
            DispLoadGuage();
            //ロードの終了が確認できたら
            if (CheckEnd())
            {
                //終了スイッチのオン
                endFlg = true;
            }
            //1フレーム待機
            yield return 0;
        }
    }

    //ローディング画像の表示
    public void DispLoadGuage()
    {
        //全体数の比を求める
        loadGuage = (perDat[0] + perDat[1] + perDat[2] + perDat[3]) / perDat.Count;
        //ゲージの移動座標と現在地の計算
        loadNow = loadStart + loadInc * loadGuage;
        //ゲージのバーの位置の移動
        loadPlaneObject.transform.localPosition = new Vector3(loadNow, loadPlane.y, loadPlane.z);
    }
}
