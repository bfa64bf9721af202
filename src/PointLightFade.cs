/*
 * Keeps oscillating a light's range (ChangeType 0) or intensity (ChangeType 1); other ChangeType
 * values change nothing. ActionInit caches the Light and starts LightFade. LightFade raises a
 * counter by rangeburst on each step, folds it into 0..rangeMax with PingPong, adds rangeMin, and
 * waits burstspeed seconds before the next step.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
public class PointLightFade : MonoBehaviour
{
    public float rangeMax = 3f;
    public Light lightcomp;
    public float rangeburst = 0.01f;
    public GameObject LightingObj;
    public float rangeMin;
    public float burstspeed;
    int n;
    public int ChangeType;
    System.Collections.IEnumerator col;

    // Use this for initialization
    void Start()
    {
        ActionInit();
    }
    public void ActionInit()
    {
        lightcomp=GetComponent<Light>();
        // The enumerator is created only once, so a later call restarts the same sequence and
        // keeps its counter.
        if(col==null)
            col = LightFade();
        StartCoroutine(col);
        n=0;
    }
    IEnumerator LightFade()
    {
        float i = 0;
        while(true){
            i+=rangeburst;
            if(ChangeType==0){
                // For example, rangeMax 3 and rangeMin 1 make the range swing between 1 and 4.
                lightcomp.range = Mathf.PingPong(i, rangeMax) + rangeMin;
            }else if(ChangeType==1){
                lightcomp.intensity = Mathf.PingPong(i, rangeMax) + rangeMin;
            }
            yield return new WaitForSeconds(burstspeed);
        }
        
    }

}
