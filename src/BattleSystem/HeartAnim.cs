/*
 * Pulses a heart icon with an iTween looping scale after AnimStart, and stops it, restoring scale
 * 1, once the battle result animation ends.
 */
using UnityEngine;

namespace BattleSystem {
	public class HeartAnim : MonoBehaviour {
		mainmenu mm;
		public int M;
		BattleResult br;
		bool startMark;
		private float pulsation = 0.97f;

		void Start () {
			mm = GameObject.Find ("MainMenu").GetComponent<mainmenu> ();
			br = GameObject.Find ("resultBG").GetComponent<BattleResult> ();
		}
		
		// Update is called once per frame
		void Update () {
			if (br.animEnd && startMark) {
				iTween.Stop (gameObject);
				transform.localScale = new Vector3 (1f, 1f, 1f);
				startMark = false;
			}
		}

		private void SetPulsation(){
			// Each call takes sqrt(trust)/10 off the stored period, with a floor of 0.15; for
			// example, trust 4 turns 0.97 into 0.77, and further calls keep shortening it.
			pulsation = ((pulsation - (float)(System.Math.Sqrt (br.trust[M])/10.0d)) < 0.15f)?0.15f:(pulsation - (float)(System.Math.Sqrt (br.trust[M])/10.0d));
		}

		public void AnimStart(){
			startMark = true;
			SetPulsation ();
			iTween.ScaleTo (gameObject, iTween.Hash ("x", 1.15f, "y", 1.15f, "time", pulsation, "delay", 0.2f, "easeType", iTween.EaseType.easeInOutBack, "looptype", iTween.LoopType.loop));
		}

	}
}
