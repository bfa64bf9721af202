/*
 * Shows one slider per monster of the party member at index G, filled from each monster's HPPer,
 * plus a name plate taken from the first monster. ShowGauge and HideGauge switch these on and off,
 * and both read the MobController that Start looks up, so neither can run before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
namespace BattleSystem
{
	public class MobHpBars : MonoBehaviour {

		public List<GameObject> HpBars;
		public Text namePlate;

		MobController mobCon;

		public bool viewMode;

		public int G;


		// Use this for initialization
		void Start () {

			mobCon = GameObject.Find("MobController").GetComponent<MobController>();

			foreach(GameObject o in HpBars){
				o.SetActive(false);
			}

		}
		
		// Update is called once per frame
		void Update () {
	
		}

		public void ShowGauge(){

			foreach(GameObject o in HpBars){
				o.SetActive(false);
			}

			// HpBars must hold at least as many entries as this member has monsters, because index
			// i addresses both lists.
			for(int i = 0; i < mobCon.monsterParty.member[G].monsterData.Count; i++){
				var data = mobCon.monsterParty.member[G].monsterData[i];
				HpBars[i].GetComponent<Slider>().value = (float)data.HPPer;
				HpBars[i].SetActive(true);
			}

			// An id of -1 leaves the name plate as it was instead of filling and enabling it.
			if(mobCon.monsterParty.member[G].id != -1){
				namePlate.text = mobCon.monsterParty.member[G].monsterData[0].name;
				namePlate.verticalOverflow = VerticalWrapMode.Overflow;
				namePlate.enabled = true;
			}
		}

		public void HideGauge(){
			
			for(int i = 0; i < mobCon.monsterParty.member[G].monsterData.Count; i++){
				HpBars[i].SetActive(false);
			}

			namePlate.enabled = false;
		}


	}

}
