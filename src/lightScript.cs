using UnityEngine;

public class lightScript : MonoBehaviour
{
    bool Impact;
    public float Sqr;

    // Use this for initialization
    void Start()
    {
        // ライトを有効化。
        Impact = true;

        // ライトの明るさの初期化。
        gameObject.GetComponent<Light>().intensity = 7f;

        // Sqr is the intensity squared with its sign kept: 7 gives 49. Each second the light drops
        // by 49 × 0.0001 × 60 × 60 = 17.64, so at 60 fps that is about 0.29 per frame, and it reaches 0 and is
        // destroyed after about 24 frames.
        Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * ((gameObject.GetComponent<Light>().intensity < 0) ? -1 : 1);

    }

    // Update is called once per frame
    // 毎フレームで呼び出される。
    void Update()
    {
        // ライトが有効なら。
        if (Impact)
        {
            // ライトの明るさを徐々に消していく。
            // 最終的に0になって欲しいので、1秒に対し、変化値を割り出します。
            gameObject.GetComponent<Light>().intensity -= Time.deltaTime * Sqr * 0.0001f * 60f * 60f;

            // ライトの明るさが0より低くなったら。
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                // ゲーム上からオブジェクトを消去する。
                Destroy(gameObject);
            }
        }
    }
}
