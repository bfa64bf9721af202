/*
 * Sets this object's sprite to the battle background named by the mob controller's monster party,
 * loaded from btlbgs.
 */
using UnityEngine;

namespace BattleSystem {
	public class BackGraphic : MonoBehaviour {
		private string BG;
		public MobController mc;
		public UnityEngine.UI.Text dbText;

		void Awake () {
		}

		void Start () {
		}

		public void SetBG() {
			this.GetComponent<SpriteRenderer>().sprite = binaryLoad.loadPng2Sprite("btlbgs/" + this.mc.monsterParty.bg, 0.5f, 0.5f, binaryLoad.LoadType.Auto);
		}
	}
}
