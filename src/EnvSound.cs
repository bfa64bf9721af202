/*
 * Plays the looping environment sound named by actSEName once the dungeon data has finished
 * initialising. The Start coroutine waits for the "DungeonControl" object and its DCData, then
 * loads the clip. Update then moves procNo from 0 to 4: it waits for DGData, waits for initFlg to
 * clear, plays if nothing is playing, and then stays idle. A RestartFlg2 on DCData replays the
 * clip once the object is active and DGData is initialised.
 */
using UnityEngine;
using System.Collections;

public class EnvSound : MonoBehaviour {

	AudioClip		acSE;
	AudioSource		asSE;
	int				procNo;

	public GameObject dc;
    DCData dCData;
    bool restartFlg;

	private string soundPath = "se/";
    private string soundExtension = ".ogg";

	public string actSEName = string.Empty;

	// Use this for initialization
	IEnumerator Start () {
		if(( asSE = GetComponent<AudioSource>() ) != null)
		{
			asSE.loop = true;
			while((dc = GameObject.Find( "DungeonControl" )) == null)
				yield return 0;
			while ((dCData = dc.GetComponent<DCData>()) == null)
                yield return 0;
			if(actSEName != string.Empty)
				acSE = binaryLoad.AudioLoad( dCData.soundPath + actSEName  + dCData.soundExtension,  binaryLoad.LoadType.Auto);
		}
        restartFlg = false;
	}

	void Update()
	{
        // The restart request is latched here, so the replay still happens if RestartFlg2 drops
        // before the object is active or initialised.
        if (dCData != null && dCData.RestartFlg2)
            restartFlg = true;
        if (restartFlg)
        {
            if (gameObject.activeInHierarchy && !dCData.dGData.initFlg)
            {
                procNo = 3;
                this.SEPlay();
                restartFlg = false;
            }
            return;
        }
		switch(procNo){
			case 0:
				if((dCData != null) && (dCData.dGData != null))
					procNo = 1;
				break;
			case 1:
				if(!dCData.dGData.initFlg)
					procNo = 2;
				break;
			case 2:
				if(!asSE.isPlaying)
				{
					this.SEPlay();
					procNo = 3;
				}
				break;
			case 3:
				procNo = 4;
				break;
		}
	}

	void SEPlay(){
			asSE.Stop();
			asSE.loop = true;
			asSE.clip = acSE;
			asSE.Play();
	}
}
