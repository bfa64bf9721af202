/*
 * Serializable volume settings: master, BGM, system, effect and voice levels plus twenty sub-voice
 * levels, all restored to defaults by ResetValue, which the constructor calls.
 */
using System;
using UnityEngine;
using LitJson;

using siblingTools;

using CoreSystem.Manager;

using UnityEngine.UI;

[System.Serializable]
public class AudioDataSet : IOptionDataSetBase {

    public float MasterVolume;
    public float BgmVolume;
    public float SystemVolume;
    public float FxVolume;
    public float VoiceVolume;

    public float[] subVoiceVolume = new float[20];

    public AudioDataSet(){
        ResetValue();
    }

    public void ResetValue()
    {
			MasterVolume = 0.7f;
			BgmVolume = 0.7f;
			SystemVolume = 1f;
			FxVolume = 1f;
			VoiceVolume = 1f;
		// The bound of 20 matches the array size.
		for (int i = 0; i < 20; i++) {
			subVoiceVolume[i] = 1;
		}
    }

}
