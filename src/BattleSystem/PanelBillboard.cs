/*
 * Shows a battle result plate sprite that removes itself after a wait. Start chooses the wait
 * length, and WaitMethod ends the wait on timeout or a key press. DeleteObject then floats the
 * plate up and may fade it, and TweenStop destroys the object when the rise completes. The
 * controllers and the text window are found by name in Awake, so those objects must exist in the
 * scene.
 */
using UnityEngine;
using System.Collections;
using System;

namespace BattleSystem
{
	public class PanelBillboard : MonoBehaviour {

		Camera targetCamera;
		Transform _cameraTransform;
		Transform _transform;
		Transform _pTransform;

		float startTime;
		string comm = string.Empty;
		binaryLoad.LoadType type = binaryLoad.LoadType.Auto;

		bool flg ;
		public mainmenu mm;	
		MobController mc;
		PlayerController pc;

		GeneText Txt;


		bool isRunning;
		bool loader;

		// Use this for initialization
		void Awake () {

			mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
			mc = GameObject.Find("MobController").GetComponent<MobController>();
			pc = GameObject.Find("PlayerController").GetComponent<PlayerController>();

			Txt = GameObject.Find("GeneralTextWindow").transform.FindChild("Panel/Text").gameObject.GetComponent<GeneText>();
		}

		void Start () {

			// Takes the main camera if one is tagged; otherwise the camera fields stay empty.
			targetCamera = Camera.main;
			if (targetCamera != null) {
				_cameraTransform = targetCamera.transform;
			}
			_transform= this.transform;

			startTime = Time.time;

			// A delayed attack that is not the last attack waits two thirds of mm.wait and ignores
			// mm.click. For example, a wait of 3 s becomes 3 - 1 = 2 s.
			if((mc.delayAttack || pc.delayAttack) && !mm.lastAttack2){
				StartCoroutine(WaitMethod(
					false,mm.wait - mm.wait / 3, () => {
					DeleteObject();
				}));
			}else{
				StartCoroutine(WaitMethod(
					mm.click,mm.wait, () => {
					DeleteObject();
				}));

			}

		}



		public void OnMouseEnter() {

		}

		public void OnMouseExit() {

		}

		/// <summary>
		/// isRunning makes a second call that arrives during a wait finish without acting. With
		/// click set, only a key press ends the wait; otherwise a key press or a timer above
		/// waitTime does. The timer adds deltaTime once per frame, so it can overshoot by up to one
		/// frame.
		/// </summary>
		IEnumerator WaitMethod(bool click,float waitTime, Action action){
			if(!isRunning){
				isRunning = true;
				if (click) {
					while (!mm.keyDown) {
						yield return 0;
					}
				} else {
					float timer = 0f;
					while (!mm.keyDown) {
						timer += Time.deltaTime;
						if (timer > waitTime)
							break;
						yield return 0;
					}
				}


				action();
				isRunning = false;
			}
		}

		/// <summary>
		/// Only this overload sets loader, so TweenStop unloads only sprites that came from
		/// binaryLoad.Load. A null panel name keeps the current sprite.
		/// </summary>
		public void SetPlate(BuffData data){
			if(data.getPanelName() != null){
				gameObject.GetComponent<SpriteRenderer>().sprite =
					binaryLoad.Load<Sprite>("skillIcon/"+data.getPanelName()+".png");
				loader = true;

			}
		}
		public void SetPlate(string fn){

			if(fn != null){
				gameObject.GetComponent<SpriteRenderer>().sprite = 
					binaryLoad.loadPng2Sprite("btlPlate/"+fn,0.5f,0.5f,type);

			}
		}


		public void SetKiller(int num){

			string file;

			// The int is cast to Call.EffectType. Both counter kinds share one plate, and any
			// other value, including one outside the enum, gets the killer plate.
			switch((Call.EffectType)num){
			case Call.EffectType.AutoCounter:
			case Call.EffectType.Counter:

				file = "btlPlate/counter";
				break;
			case Call.EffectType.Reflection:

				file = "btlPlate/reflection";	
				break;
			default:
				file = "btlPlate/killer";				
				break;
			}

			gameObject.GetComponent<SpriteRenderer>().sprite = 
				binaryLoad.loadPng2Sprite(file,0.5f,0.5f,type);
		}
		public void SetMiss(){

			gameObject.GetComponent<SpriteRenderer>().sprite = 
				binaryLoad.loadPng2Sprite("btlPlate/panel_miss",0.5f,0.5f,type);
		}
		public void SetCritical(){

			gameObject.GetComponent<SpriteRenderer>().sprite = 
				binaryLoad.loadPng2Sprite("btlPlate/panel_Critical",0.5f,0.5f,type);
		}

		public void SetResist(){

			gameObject.GetComponent<SpriteRenderer>().sprite = 
				binaryLoad.loadPng2Sprite("btlPlate/pnl005",0.5f,0.5f,type);
		}
		public void SetBlock(){

			gameObject.GetComponent<SpriteRenderer>().sprite = 
				binaryLoad.loadPng2Sprite("btlPlate/Blocked",0.5f,0.5f,type);
		}

		public void SetAutoRevive(){

			gameObject.GetComponent<SpriteRenderer>().sprite = 
				binaryLoad.loadPng2Sprite("btlPlate/AutoRevive",0.5f,0.5f,type);
		}
		public void SetAutoHealing(){

			gameObject.GetComponent<SpriteRenderer>().sprite = 
				binaryLoad.loadPng2Sprite("btlPlate/AutoHealing",0.5f,0.5f,type);
		}


		public void DeleteObject(){

			// The rise time is scaled by waitTimePar, and its completion calls TweenStop. The fade
			// to zero alpha runs only when effectLevel is 0 and takes 1 s after a 0.5 s delay.
			iTween.MoveBy(gameObject,iTween.Hash("y", 0.2f, "time", 2.5f * mm.waitTimePar(),
				"easeType", iTween.EaseType.easeOutExpo,"oncomplete", "TweenStop",
				"oncompletetarget", gameObject));
			if(mm.effectLevel == 0)
			iTween.ColorTo(gameObject, iTween.Hash("color", new Color(1f,1f,1f,0f), "time", 1f, "delay", 0.5f));
		}

		void TweenStop(){

			iTween.Stop(gameObject);

			if(loader)
				Resources.UnloadAsset(gameObject.GetComponent<SpriteRenderer>().sprite);

			Destroy(gameObject);
		}

	}
}
