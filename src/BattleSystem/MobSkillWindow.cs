/*
 * Slides a panel with the attacking skill's name in or out using iTween. movePanel toggles on
 * inPanel: it either slides to ePosPanel while fading the window and text in through FadeOut, or
 * snaps back to sPosPanel with both hidden and transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
namespace BattleSystem
{
	public class MobSkillWindow : MonoBehaviour {

		public Image window;
		public Text text;

		Vector3 sPosPanel = new Vector3(-560, -132, 0);
		Vector3 ePosPanel = new Vector3(-344, -132,0);

		bool moved;
		public bool inPanel;

		mainmenu mm;

		SoundManager5 sounds;

		// Use this for initialization
		void Start () {

			mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
			sounds = SoundManager5.Instance;
		}

		public void movePanel(bool sw = false){

			// The single bar is a non-short-circuit OR, so passing sw as true forces the hide
			// branch even when the panel is already out.
			if(inPanel | sw){
				inPanel = false;
				// The 0.01 s move makes hiding nearly instant, and stoped then halts every tween
				// on this object.
				iTween.MoveTo(gameObject, iTween.Hash("x", sPosPanel.x, "time", 0.01f,
					"oncomplete", "stoped", "oncompletetarget",gameObject,"easeType",iTween.EaseType.linear));
				window.color = new Color(1,1,1,0);
				text.color = new Color(1,1,1,0);
				window.enabled = false;
				text.enabled = false;
			}else{

				GetComponent<Image>().enabled = false;

				window.enabled = true;
				text.enabled = true;
				text.text = mm.bc.attSkill.name;
				inPanel = true;
				// Both tweens are scaled by the same waitTimePar factor, so the slide and the fade
				// finish together.
				iTween.MoveTo(gameObject, iTween.Hash("x", ePosPanel.x, "time", 0.2f * mm.waitTimePar(),
					"easeType",iTween.EaseType.linear));
				iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f * mm.waitTimePar(),
					"onupdate", "FadeOut"));
			}

		}


		/// <summary>
		/// Despite its name, this raises alpha from 0 to 1 as ValueTo reports each step.
		/// </summary>
		void FadeOut(float val){

			window.color = new Color(1,1,1,val);
			text.color = new Color(1,1,1,val);
		}

		void stoped(){

			iTween.Stop(gameObject);
		}

	}

}
