/*
 * Plays player sound effects by name through the object's own AudioSource. Start caches the DGData
 * and DCData components from the two assigned objects. PlayerSE then picks a clip from DCData's
 * acSE array and plays it with PlayOneShot, so it needs Start to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CoreSystem;

/// <summary>
/// プレイヤー音声制御
/// </summary>
public class PlayerSound : MonoBehaviour
{
    public GameObject dGD;
    private DGData dGData;
    public GameObject dCD;
    private DCData dCData;

    public AudioClip acSE = new AudioClip();
    public string sename = string.Empty;//iOS用文字列格納用変数
    private Animator myAnimator;

    private SoundManager5 sounds;
    public AudioSource asSE;

    // Use this for initialization
    private IEnumerator Start()
    {
        dGData = dGD.GetComponent<DGData>();
        dCData = dCD.GetComponent<DCData>();

        myAnimator = GetComponent<Animator>();

        if ( (asSE = this.GetComponent<AudioSource>()) != null)
        {
            asSE.loop = false;
        }

        sounds = SoundManager5.Instance;

        // Start does not finish until the source has stopped playing.
        while (asSE.isPlaying)
        {
            yield return 0;
        }
    }

    public void PlayerSE(string str)
    {
        switch (str)
        {
            case "PlayerRun":
                // The run clip's index is read from DGData.soundNo at call time, not from a fixed
                // DCData index field.
                acSE = dCData.acSE[dGData.soundNo];
                break;
            case "PlayerJumpStart":
                acSE = dCData.acSE[dCData.SE_PlayerJumpStart];
                break;
            case "PlayerJumpEnd":
                acSE = dCData.acSE[dCData.SE_PlayerJumpEnd];
                break;
        }
        // A name that matches no case leaves acSE unchanged, so the previously selected clip plays
        // again.
        asSE.PlayOneShot(acSE);
    }
}
