/*
 * Shows one backlog entry: a speaker name, its line of text and, when the entry carries a voice
 * clip, a button that replays it. Components come from the inherited CheckComponents lookup, and
 * SetLogView must run before OnPlayVoice, because the voice name it stores is what the button
 * plays.
 */
using UnityEngine;
using UnityEngine.UI;
//ログパネルに関する制御

namespace AvgSystem {
	public class AvgLogPanelHandler : ComponentsControlBase {

		[SerializeField] Text nametext;
		[SerializeField] Text logtext;
		private string voiceName = string.Empty;

		[SerializeField] GameObject VoiceButton;
		[SerializeField] Image panelImage;

		public override void ResetControlComponents() {
			nametext = null;
			logtext = null;
			VoiceButton = null;
			panelImage = null;
			SetControlComponents ();
		}
		public override void SetControlComponents() {
			nametext = CheckComponents<Text> (nametext, "NameText");
			logtext = CheckComponents<Text> (logtext, "Text");
			VoiceButton = CheckComponents<GameObject> (VoiceButton, "Button");
			panelImage = GetComponent<Image> ();
		}
		void Awake() {
		}
		void Start () {
		}
		
		void Update () {
		}

		/// <summary>
		/// True gives a faint white tint at alpha 0.1, and false makes the panel fully transparent.
		/// </summary>
		public void SetColor(bool cl) {
			if (cl) {
				panelImage.color = new Color (1f, 1f, 1f, 0.1f);
			} else {
				panelImage.color = new Color (1f, 1f, 1f, 0.0f);			
			}
		}
		public void SetLogView(AvgCanvasLogControl.LogControlData ld) {
			nametext.text = ld.name;
			logtext.text = ld.text;
			voiceName = ld.voice;
			//ボタン有効化
			if (voiceName != string.Empty && voiceName != "Stop") {
				VoiceButton.SetActive (true);
			} else {
				VoiceButton.SetActive (false);
			}
		}

		public void OnPlayVoice() {
			if (voiceName != string.Empty) {
				soundManager.PlayVoice (voiceName, false, false);
			}
		}
	}
}
