/*
 * Plays sound effects through the AudioSource that Start takes from the same GameObject. Play sets
 * the clip and loop mode, then either restarts playback or, when the names differ, replaces it.
 * Update watches one-shot playback started with stopPlay, and once CheckStop reports the end it
 * clears sePlayFlg and stops the source.
 */
using UnityEngine;

public class SEPlay : MonoBehaviour
{
    public AudioClip aucSE;
    public AudioSource asSE;
    public float baseVolume = 1f;
    public bool sePlayFlg;
    bool seLoopFlg;

    void Start()
    {
        asSE = GetComponent<AudioSource>();
    }

    void Update()
    {
        // Only one-shot sounds are watched; a looping source never reaches the end of its clip, so
        // it keeps playing until stopped.
        if (sePlayFlg == true && seLoopFlg == false && CheckStop() == true)
        {
            sePlayFlg = false;
            asSE.Stop();
        }
    }

    public void SetSEVolume(float vol)
    {
        asSE.volume = vol;
    }

    /// <param name="acSE">設定して再生するSEの音源</param>
    /// <param name="stopPlay">trueの場合は重複再生しない,falseは重複再生する</param>
    /// <param name="loopFlg">trueの場合は無限ループを行うSE,falseはstart時1回のみ実行</param>
    public void Play(AudioClip acSE, bool stopPlay, bool loopFlg)
    {
        if(acSE!=null)
        {
            aucSE = acSE;
            asSE.clip = aucSE;
            seLoopFlg = loopFlg;
            asSE.loop = loopFlg;
            if (stopPlay == true)
            {
                asSE.Stop();
                asSE.Play();
                sePlayFlg = true;//一度再生を開始した場合に
            }
            else if (asSE.name != acSE.name)
            {
                asSE.Stop();
                asSE.Play();
            }
        }
    }

    public void Stop(AudioSource asSE)
    {
        asSE.Stop();
    }
    /// <summary>
    /// 再生が止まっているか？
    /// </summary>
    /// <returns>trueの場合は停止している</returns>
    public bool CheckStop()
    {
        // A time at or past the clip length, or exactly zero, counts as stopped, so a source that
        // has not started yet also reports true.
        if (asSE != null && (asSE.time >= aucSE.length || asSE.time == 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
