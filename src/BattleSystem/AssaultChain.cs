/*
 * Plays the chain-attack cut-in for a party of at least three members and holds the chain's damage
 * multiplier state. AssaultChain.init turns slot indices into member IDs and picks the voice
 * clips. It then builds a panel sprite and one object per member, and onMoveCutin starts their
 * iTween moves. The tween callbacks toEndPos and finalize read each object's name to find its slot
 * and member ID, then slide, fade and destroy it. Update lets a mouse click skip the sequence, and
 * it sets mainmenu.AssaultChainProduct once every endCutIn entry is true. AssaultChainData counts
 * hits per attribute, and CalCoeff and Bonus turn those counts into a damage percentage.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace BattleSystem {
	public class AssaultChain : MonoBehaviour {
		binaryLoad.LoadType loadType = binaryLoad.LoadType.Auto;
		/// <summary>
		/// Prefix for the member cut-in sprites; init appends the member ID as two digits.
		/// </summary>
		string lavel = "btlCutin/btlci";
		/// <summary>
		/// startPos, stopPos and endPos are filled by pathTable and indexed by member ID, not by
		/// slot.
		/// </summary>
		Vector3[] startPos;
        Vector3[] stopPos;
		Vector3[] endPos;
		public List<GameObject> asCutin;
		public List<int> memberID;
		public List<int> memList;
		/// <summary>
		/// One flag per slot, set when that slot's cut-in finishes or is skipped; Update waits for
		/// all of them to be true.
		/// </summary>
		public List<bool> endCutIn;
		mainmenu mm;
		/// <summary>
		/// True while the sequence is playing, so a click in Update can skip it.
		/// </summary>
		bool moved = false;
		CoreSystem.SoundManager5 sounds;

		public GameObject assaultPanel;
		public float inTime = 0.5f;
        public float fadeTime = 3f;
        public float defaultDelay = 4f;
		public float delayTime = 0.75f;

		List<string> voice = new List<string>();
		/// <summary>
		/// Holds the voice coroutine for each slot; onMoveCutin writes by index, so six entries are
		/// allocated up front for slots 0 to 5.
		/// </summary>
		List<Coroutine> onVoice = new List<Coroutine>() {
				null,null,null,null,null,null,
			};

        void Start()
        {
            // init reads startPos and stopPos, so these tables must exist before init runs.
            this.pathTable();
			this.sounds = CoreSystem.SoundManager5.Instance;

            this.mm = GameObject.Find ("MainMenu").GetComponent<mainmenu> ();
        }

		/// <summary>
		/// mem holds indices into mm.pl.member. It returns false without creating any objects when
		/// fewer than three members are given, although the lists have already been reset by then.
		/// </summary>
		public bool init(List<int> mem) {
			this.memList = new List<int> ();
			this.asCutin = new List<GameObject> ();
			this.endCutIn = new List<bool> ();
			this.voice = new List<string> ();
			for (int i = 0; i < mem.Count; ++i) {
				this.memList.Add(this.mm.pl.member[mem[i]]);
				this.endCutIn.Add(false);
			}

			if (this.memList.Count < 3) {
				return false;
			}

			// キャラクターの頭文字で判別して再生するボイスを設定
			for (int i = 0; i < this.memList.Count; ++i) {
				// IDs outside 0 to 14 keep 'A'; IDs 0 and 14 both map to 'O'.
				char firstLetter = 'A';
				switch (this.memList [i]) {
				case 0: firstLetter = 'O';break;
				case 1: firstLetter = 'A';break;
				case 2: firstLetter = 'B';break;
				case 3: firstLetter = 'C';break;
				case 4: firstLetter = 'D';break;
				case 5: firstLetter = 'E';break;
				case 6: firstLetter = 'F';break;
				case 7: firstLetter = 'G';break;
				case 8: firstLetter = 'H';break;
				case 9: firstLetter = 'I';break;
				case 10: firstLetter = 'J';break;
				case 11: firstLetter = 'K';break;
				case 12: firstLetter = 'P';break;
				case 13: firstLetter = 'R';break;
				case 14: firstLetter = 'O';break;
				}
				// The first slot gets the clip ending in 08004, and every later slot gets the one
				// ending in 08005.
				if (i == 0) {
					this.voice.Add ("cv_" + firstLetter + "08004");
				} else {
					this.voice.Add ("cv_" + firstLetter + "08005");
				}
			}

            // The panel starts off-screen at x = -10, and onMoveCutin slides it across.
            this.assaultPanel = new GameObject("assaultPanel");
            this.assaultPanel.AddComponent<SpriteRenderer>().sprite = binaryLoad.loadPng2Sprite("btlCutin/chain_big", 0.5f, 0.5f, this.loadType);
			this.assaultPanel.transform.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f);
			this.assaultPanel.transform.parent = this.gameObject.transform;
            this.assaultPanel.transform.position = new Vector3(-10.0f, 0.0f, -4.0f);
			this.assaultPanel.GetComponent<SpriteRenderer>().sortingOrder = 7;

			// Objects are created even when cut-ins are skipped; they then get no sprite and no
			// tween.
			this.SetMembers (this.memList);
			if (this.mm.cutInSkip == 0) {
				for (int i = 0; i < this.memList.Count; i++) {
					// For example, member ID 7 gives "btlCutin/btlci07".
					string file = this.lavel + string.Format("{0:D2}", this.memList[i]);
					this.asCutin[i].AddComponent<SpriteRenderer>().sprite = binaryLoad.loadPng2Sprite(file, 0.5f, 0.5f, this.loadType);
					this.asCutin[i].transform.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f);
					this.asCutin[i].transform.parent = this.gameObject.transform;
					this.asCutin[i].transform.position = this.startPos[this.memList[i]];
					this.asCutin[i].GetComponent<SpriteRenderer>().sortingOrder = 6;
				}
			}
            this.onMoveCutin();

			return true;
		}

		/// <summary>
		/// Names follow "mem{slot}{id:D2}", for example slot 2 with member 11 gives "mem211".
		/// toEndPos and finalize read character 3 as the slot and characters 4 to 5 as the ID.
		/// </summary>
		public void SetMembers(List<int> elm) {
			for (int i = 0; i < elm.Count; ++i) {
				this.asCutin.Add(new GameObject(string.Format ("mem{0}{1:D2}",i,elm[i])));
			}
		}

        void Update()
        {
            if (this.moved)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    this.moved = false;
					this.onClickSkip();
                }
            }

			// Once every child has been destroyed, there is nothing left to skip.
			if (this.transform.childCount == 0) {
				this.moved = false;
			}

			// When all slots are done, the main menu is told once that the chain has finished.
			if (!this.mm.AssaultChainProduct) {
				if (this.endCutIn.FindIndex (a => !a) == -1) {
					this.mm.AssaultChainProduct = true;
				}
			}
        }

		/// <summary>
		/// The panel runs three queued moves, all scaled by waitTimePar: in to x = 0 over 0.5 s
		/// after 0.5 s, a drift to 0.5 over 2 s after 0.75 s, and out to x = 10 after 2.25 s. The
		/// last move calls finalize.
		/// </summary>
		void onMoveCutin() {
            this.moved = true;

            this.sounds.PlaySound(string.Empty, "se/SE0051_armshoot_sword08", 0f);

            iTween.MoveTo(this.assaultPanel, iTween.Hash("position", new Vector3(0.0f, 0.0f, -4.0f), "time", 0.5f * this.mm.waitTimePar(),
                              "delay", 0.5f * this.mm.waitTimePar(), "easeType", iTween.EaseType.easeOutExpo));
            iTween.MoveTo(this.assaultPanel, iTween.Hash("position", new Vector3(0.5f, 0.0f, -4.0f), "time", 2.0f * this.mm.waitTimePar(),
                              "delay", 0.75f * this.mm.waitTimePar(), "easeType", iTween.EaseType.linear));
            iTween.MoveTo(this.assaultPanel, iTween.Hash("position", new Vector3(10.0f, 0.0f, -4.0f), "time", 0.5f * this.mm.waitTimePar(),
                              "delay", 2.25f * this.mm.waitTimePar(), "easeType", iTween.EaseType.easeInExpo,
                              "oncomplete", "finalize", "oncompletetarget", this.gameObject, "oncompleteparams", this.assaultPanel));

			// Slot i enters after defaultDelay + i * delayTime, for example slot 2 at 4 + 2 * 0.75
			// = 5.5 s. This delay is not scaled by waitTimePar. Its voice is scheduled 0.1 s after
			// that.
			for (int i = 0; i < this.asCutin.Count; i++) {
				if (this.mm.cutInSkip == 0) {
					iTween.MoveTo (this.asCutin [i], iTween.Hash ("position", this.stopPos [this.memList [i]], "time", this.inTime * this.mm.waitTimePar (),
						"delay", this.defaultDelay + i * this.delayTime, "oncomplete", "toEndPos", "oncompletetarget", this.gameObject, "oncompleteparams", this.asCutin[i]));
				}

				this.onVoice [i] = StartCoroutine (this.OnPlayVoice (this.defaultDelay + i * this.delayTime + 0.1f, i));
			}
		}

        /// <summary>
        /// When cutInSkip is 1, no tween will ever finish the slot, so playing the voice is what
        /// marks it done.
        /// </summary>
        IEnumerator OnPlayVoice(float waitTime, int i)
        {
            yield return new WaitForSeconds(waitTime);
            this.sounds.PlaySound(string.Empty, "voice/" + this.voice[i], 0f);
            if(this.mm.cutInSkip == 1){
                endCutIn[i] = true;
            }
        }

		/// <summary>
		/// iTween calls this when a member reaches stopPos. It stops that slot's voice coroutine if
		/// it is still waiting, then starts the exit.
		/// </summary>
		public void toEndPos(GameObject obj) {
			if (this.onVoice [int.Parse (obj.name.Substring (3, 1))] != null) {
				StopCoroutine (this.onVoice [int.Parse (obj.name.Substring (3, 1))]);
			}

			// The member drifts 4 units right over 6 s while it fades to alpha 0 over fadeTime.
			// When the fade completes, finalize is called.
			iTween.MoveTo (obj, iTween.Hash ("position", this.endPos [int.Parse (obj.name.Substring (4, 2))], "time", 6.0f * this.mm.waitTimePar ()));
			iTween.FadeTo (obj, iTween.Hash ("a", 0, "time", this.fadeTime * this.mm.waitTimePar (), "easeType", iTween.EaseType.easeOutExpo,
				"oncomplete", "finalize", "oncompletetarget", this.gameObject, "oncompleteparams", obj));
		}

		public void finalize(GameObject obj) {
			iTween.Stop (obj);

			// Unity defers Destroy to the end of the frame, so obj.name can still be read below.
			Destroy (obj);

			// The debug window is shown only if every onVoice entry is null.
			bool dbEnd = false;
			for (int i = 0; i < this.onVoice.Count; ++i) {
				if (this.onVoice [i] != null) {
					dbEnd = true;
				}
			}
			if (!dbEnd) {
				GameObject.Find ("debugWindow").GetComponent<DebugWindow> ().show ();
			}

			// The panel has no slot; member names carry the slot at character 3.
			if (obj.name != "assaultPanel") {
				this.endCutIn [int.Parse (obj.name.Substring (3, 1))] = true;
			}
		}

		/// <summary>
		/// Stops every tween, destroys the panel and the members, and marks every slot done, so
		/// Update raises AssaultChainProduct in the same frame.
		/// </summary>
		void onClickSkip()
		{
			if (this.asCutin != null) {
				for (int i = 0; i < this.asCutin.Count; ++i) {
					if (this.asCutin [i] != null) {
						iTween.Stop (this.asCutin [i]);
					}
				}
				if (this.assaultPanel != null) {
					iTween.Stop (this.assaultPanel);
					Destroy (this.assaultPanel);
				}

				for (int i = 0; i < this.asCutin.Count; ++i) {
					Destroy(this.asCutin[i]);
					this.endCutIn [i] = true;
				}
			}

			// Loops over the six preallocated voice slots.
			for (int i = 0; i < 6; ++i) {
				if (this.onVoice [i] != null) {
					StopCoroutine (this.onVoice [i]);
				}
			}
		}

        /// <summary>
        /// stopPos is where each member pauses. startPos shares its y and z with x 15 further left,
        /// and endPos has x 4 further right. For example, ID 0 stops at x = -1, starts at -16 and
        /// ends at 3.
        /// </summary>
        void pathTable() {
			this.stopPos = new Vector3[] {
				new Vector3(-1.00f,-1.00f,-4f)
				,new Vector3(-1.76f,-2.00f,-4f)
				,new Vector3(-0.43f,-1.50f,-4f)
				,new Vector3( 0.76f, 0.00f,-4f)
				,new Vector3( 0.00f,-1.40f,-4f)
				,new Vector3( 0.33f, 0.30f,-4f)
				,new Vector3( 1.50f,-0.78f,-4f)
				,new Vector3(-2.09f,-1.60f,-4f)
				,new Vector3(-0.29f,-3.53f,-4f)
				,new Vector3( 0.00f, 0.00f,-4f)
				,new Vector3(-0.45f,-0.65f,-4f)
				,new Vector3( 0.00f, 0.00f,-4f)
				,new Vector3( 1.23f,-1.17f,-4f)
				,new Vector3( 1.00f,-0.86f,-4f)
				,new Vector3(-0.90f,-1.33f,-4f)
			};

			this.startPos = new Vector3[] {
				new Vector3(this.stopPos[0].x - 15f, -1.00f,-4f)
				,new Vector3(this.stopPos[1].x - 15f, -2.00f,-4f)
				,new Vector3(this.stopPos[2].x - 15f, -1.50f,-4f)
				,new Vector3(this.stopPos[3].x - 15f,  0.00f,-4f)
				,new Vector3(this.stopPos[4].x - 15f, -1.40f,-4f)
				,new Vector3(this.stopPos[5].x - 15f,  0.30f,-4f)
				,new Vector3(this.stopPos[6].x - 15f, -0.78f,-4f)
				,new Vector3(this.stopPos[7].x - 15f, -1.60f,-4f)
				,new Vector3(this.stopPos[8].x - 15f, -3.53f,-4f)
				,new Vector3(this.stopPos[9].x - 15f,  0.00f,-4f)
				,new Vector3(this.stopPos[10].x - 15f, -0.65f,-4f)
				,new Vector3(this.stopPos[11].x - 15f,  0.00f,-4f)
				,new Vector3(this.stopPos[12].x - 15f, -1.17f,-4f)
				,new Vector3(this.stopPos[13].x - 15f, -0.86f,-4f)
				,new Vector3(this.stopPos[14].x - 15f, -1.33f,-4f)
			};

			this.endPos = new Vector3[] {
				new Vector3(this.stopPos[0].x + 4f, -1.00f,-4f)
				,new Vector3(this.stopPos[1].x + 4f, -2.00f,-4f)
				,new Vector3(this.stopPos[2].x + 4f, -1.50f,-4f)
				,new Vector3(this.stopPos[3].x + 4f,  0.00f,-4f)
				,new Vector3(this.stopPos[4].x + 4f, -1.40f,-4f)
				,new Vector3(this.stopPos[5].x + 4f,  0.30f,-4f)
				,new Vector3(this.stopPos[6].x + 4f, -0.78f,-4f)
				,new Vector3(this.stopPos[7].x + 4f, -1.60f,-4f)
				,new Vector3(this.stopPos[8].x + 4f, -3.53f,-4f)
				,new Vector3(this.stopPos[9].x + 4f,  0.00f,-4f)
				,new Vector3(this.stopPos[10].x + 4f, -0.65f,-4f)
				,new Vector3(this.stopPos[11].x + 4f,  0.00f,-4f)
				,new Vector3(this.stopPos[12].x + 4f, -1.17f,-4f)
				,new Vector3(this.stopPos[13].x + 4f, -0.86f,-4f)
				,new Vector3(this.stopPos[14].x + 4f, -1.33f,-4f)
			};
        }
	}

	[System.Serializable]
	public class AssaultChainData {
		public bool flg;
		public float bonus;
		public float coeff;
		public int count;
		public List<int> attribute;
		public List<int> member;

		public AssaultChainData() {
			this.flg = false;
			this.bonus = 0;
			this.coeff = 0;
			this.count = 0;
			// One hit counter per attribute, so atr must be 0 to 5.
			this.attribute = new List<int>(){0,0,0,0,0,0};
			this.member = new List<int> ();
		}

		public AssaultChainData(AssaultChainData dat) {
			this.flg = dat.flg;
			this.bonus = dat.bonus;
			this.coeff = dat.coeff;
			this.count = dat.count;
			this.attribute = CloneObj.CloneObject (dat.attribute);
			this.member = CloneObj.CloneObject (dat.member);
		}

		public void SetMember(AssaultChainData dat) {
			this.member = CloneObj.CloneObject (dat.member);
		}

		public bool Check() {
			return this.flg;
		}

		public bool Start() {
			return this.flg = true;
		}

		/// <summary>
		/// A hit is counted only when the chain is active, typ &lt; 4 and hit is true. The first
		/// counted hit sets coeff to 5. Later hits double coeff for a new attribute or add 5 for a
		/// repeated one, capped at 100. Example: attributes 1, 2, 2 give 5, 10, 15.
		/// </summary>
		public float CalCoeff(int typ, int atr ,bool hit) {
			if (this.flg && typ < 4 && hit) {
				if (this.count > 0) {
					if (this.attribute [atr] == 0) {
						this.coeff *= 2;
					} else {
						this.coeff += 5;
					}
					this.coeff = this.coeff > 100 ? 100 : this.coeff;
				} else {
					this.coeff = 5;
				}
				this.count++;
				++this.attribute [atr];
			}
			return this.coeff;
		}

		/// <summary>
		/// Returns a percentage: 100 when typ &gt;= 4 or the chain is inactive, otherwise 100 +
		/// coeff, for example 115.
		/// </summary>
		public float Bonus(int typ, int atr, bool hit) {
			CalCoeff(typ, atr, hit);
			return this.bonus = typ >= 4 ? 100 : !this.flg ? 100 : 100 + this.coeff;
		}

		public void End() {
			this.flg = false;
			this.bonus = 0;
			this.coeff = 0;
			this.count = 0;
			this.attribute = new List<int>(){0,0,0,0,0,0};
			this.member = new List<int> ();
		}
	}
}
