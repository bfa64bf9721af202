/*
 * Sets the map light and the player's lantern each frame. A DCData.CurrentDirLight below 100 sets
 * both directly; from 100 up, the time from the shared DGData turn counter turns the map light and
 * cross-fades the two lights. Awake must run first to fetch the Light components.
 */
using UnityEngine;

public class DirLightControl : MonoBehaviour 
{
	public GameObject dCD;
	private DCData dCData;
	public GameObject dGD;
	private DGData dGData;
	public GameObject MapDL;
	public GameObject PlayerDL;
	Light ml;
	Light pl;

	bool loopFlg;
	bool loopProcFlg;
	double[] wk;
	float lcnt1;

	Transform MDLTransform;
	Quaternion target;

    public float playerDirLightRange = 15.0f;  //// カンテラの灯り範囲指定
    public float playerDirLightIntensity = 1.5f;  ///  プレイヤーのライティングの値
    public float mainDirLightIntensity = 1.5f;    ///  メインの光源強さ

	void Awake()
	{
		dCData = dCD.GetComponent<DCData>();
		dGData = dGD.GetComponent<DGData>();
		ml = MapDL.GetComponent<Light>();
		pl = PlayerDL.GetComponent<Light>();
        MDLTransform = MapDL.transform;
	}
	// Update is called once per frame
	void Update () 
	{
		if (dCData.CurrentDirLight < 100)
		{
			SetLightIntensity();
		}
		else
		{
			wk = dGData.turnCount.GetTime ();
			CalLightRotation();
			CalLightIntensity();
		}
	}
	//現在の光の値を代入
	void SetLightIntensity()
	{
		ml.intensity = dCData.CurrentDirLight / 10.0f;
		pl.range = playerDirLightRange;
		// The lantern fades as the level rises: at 15 it is 1.5 × 15 / 30 = 0.75 with the default,
		// and from 30 up it is off.
		if (dCData.CurrentDirLight < 30){
			pl.intensity = playerDirLightIntensity * (30.0f - dCData.CurrentDirLight) / 30.0f;
		}else{
			pl.intensity = 0.0f;
		}
	}
	void CalLightRotation()
	{
		if (wk[1] >= 4 && wk[1] < 20)
		{
			// Twelve steps per wk[1] unit plus wk[2]/5: wk[1]=8, wk[2]=0 gives 48 and a 45 degree
			// pitch. Outside 4 to 19 the rotation is left unchanged.
			lcnt1 = (float)((wk[1]-4)*12+wk[2]/5);
			target = Quaternion.Euler(90.0f * lcnt1 / 96.0f, 210, 0);
			MDLTransform.rotation = Quaternion.Slerp(MDLTransform.rotation, target, Time.deltaTime*4.0f*dGData.masterSpeed);
		}
	}
	void CalLightIntensity()
	{
        if (wk[1] >= 8 && wk[1] <= 15)
        {
            ml.intensity = mainDirLightIntensity;
            pl.intensity = 0.0f;
        }
        else if (wk[1] >= 4 && wk[1] <= 7)
        {
			// At wk[1]=6, wk[2]=0, lcnt1 is 24: the map light is at half strength and the lantern
			// at 3.
			lcnt1 = (float)((wk[1]-4)*12+wk[2]/5);
            ml.intensity = mainDirLightIntensity * lcnt1 / 48.0f;
			pl.intensity = 6.0f - 6.0f * lcnt1 / 48.0f;
        }
        else if (wk[1] >= 16 && wk[1] <= 19)
        {
			lcnt1 = (float)((wk[1]-16)*12+wk[2]/5);
            ml.intensity = mainDirLightIntensity * (48-lcnt1) / 48.0f;
			pl.intensity = 6.0f*lcnt1 / 48.0f;
        }
		else
        {
			ml.intensity = 0.0f;
			pl.intensity = 6.0f;
        }
	}
}
