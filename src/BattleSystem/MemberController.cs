/*
 * Runs one party member's side of a battle: it applies incoming damage, healing, buffs and debuffs
 * to that member's character data, animates its HP and MP bars, and spawns floating billboards,
 * particles and sounds at that member's horizontal slot. Awake caches the scene controllers and
 * Start derives the slot position from P. The chara field is assigned only in SetCharVoice, so
 * that method must run before any buff, damage or death method. The DE001 flag set by onBuffsSet
 * is read and cleared by damageCulc, and damageCulc calls onDead at most once per death, guarded
 * by deadLimit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CoreSystem;

namespace BattleSystem
{
	public class MemberController : MonoBehaviour
	{
		public int Z;
		public int P;
		private EffectController effCon;
		private GameObject effect;
		private MobController mobCon;
		private PlayerController pCon;
		private CharaDataSet chara;
		private SoundManager5 sounds;
		private mainmenu mm;
		private Vector3 vec;
		private RectTransform rt;
		private GameObject dmPanel;
		private GameObject adPanel;
		private GameObject klPanel;
		private GameObject atPanel;
		/// <summary>
		/// Three slots for the critical, resist and block plates, in that index order; onDamage
		/// rebuilds the list with three nulls on every call so a plate from an earlier hit is never
		/// re-animated.
		/// </summary>
		private List<GameObject> plate = new List<GameObject>
		{
			null,
			null,
			null
		};
		/// <summary>
		/// Six x coordinates indexed by P; every billboard and effect for this member is placed
		/// relative to x[P], so P must stay within 0 to 5.
		/// </summary>
		private float[] x = new float[]
		{
			-9.25f,
			-5.9f,
			-2.55f,
			0.8f,
			4.15f,
			7.5f
		};
		private GameObject members;
		private List<GameObject> panels;
		private List<GameObject> allPurpose;
		private PlayerPartyDataSet pl;
		private bool hits;
		private string moved;
		/// <summary>
		/// Set by onBuffsSet when the incoming batch contains DE001, then read and reset by
		/// damageCulc so the same action does not immediately strip the DE001 debuff it just
		/// applied.
		/// </summary>
		private bool DE001 = false;
		private bool onDMstart;
		private bool isRunning;
		/// <summary>
		/// Once true, damageCulc stops writing HP and MP and cannot call onDead again; onDead
		/// resets it to false only when a resurrection succeeds.
		/// </summary>
		public bool deadLimit;
		/// <summary>
		/// Filled by SetCharVoice with thirteen clip names; onDead draws its death voice from
		/// indexes 2 and 3 only.
		/// </summary>
		public List<string> charVoiceList = new List<string>();
		/// <summary>
		/// Looks the controllers up by scene object name, so each named object must exist with the
		/// matching component before this member wakes.
		/// </summary>
		private void Awake()
		{
			this.mobCon = GameObject.Find("MobController").GetComponent<MobController>();
			this.pCon = GameObject.Find("PlayerController").GetComponent<PlayerController>();
			this.effCon = GameObject.Find("EffectController").GetComponent<EffectController>();
			this.mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
			this.pl = gameDatas.Instance.userData.PlayerPartyData;
		}
		private void Start()
		{
			// Start runs after Awake, so mm is already cached here; P must be set before Start,
			// because both the position and the members panel are chosen by it.
			this.vec = new Vector3(this.x[this.P], -4.85f, 0f);
			this.members = this.mm.msc.membersview.panels[this.P];
			this.sounds = SoundManager5.Instance;
		}
		public void SetCharVoice()
		{
			// A slot value of -1 returns early, leaving chara and the voice list as they were, so
			// later calls keep acting on whatever character was assigned before.
			if (gameDatas.Instance.userData.PlayerPartyData.member[this.P] == -1)
			{
				return;
			}
			this.chara = gameDatas.Instance.userData.CharaData[gameDatas.Instance.userData.PlayerPartyData.member[this.P]];
			// Maps the character id to one letter used in the clip names; ids 0 and 14 share 'O',
			// ids 13 and 15 share 'R', and any id outside 0 to 15 falls back to 'A'.
			char c;
			switch (this.chara.id)
			{
			case 0:
				c = 'O';
				break;
			case 1:
				c = 'A';
				break;
			case 2:
				c = 'B';
				break;
			case 3:
				c = 'C';
				break;
			case 4:
				c = 'D';
				break;
			case 5:
				c = 'E';
				break;
			case 6:
				c = 'F';
				break;
			case 7:
				c = 'G';
				break;
			case 8:
				c = 'H';
				break;
			case 9:
				c = 'I';
				break;
			case 10:
				c = 'J';
				break;
			case 11:
				c = 'K';
				break;
			case 12:
				c = 'P';
				break;
			case 13:
				c = 'R';
				break;
			case 14:
				c = 'O';
				break;
			case 15:
				c = 'R';
				break;
			default:
				c = 'A';
				break;
			}
			// Cleared first so that calling this again after a party change replaces the list
			// instead of appending a second set of thirteen names.
			this.charVoiceList.Clear();
			this.charVoiceList.Add("cv_" + c.ToString() + "08004");
			this.charVoiceList.Add("cv_" + c.ToString() + "08005");
			this.charVoiceList.Add("cv_" + c.ToString() + "08012");
			this.charVoiceList.Add("cv_" + c.ToString() + "08013");
			this.charVoiceList.Add("cv_" + c.ToString() + "08014");
			this.charVoiceList.Add("cv_" + c.ToString() + "08015");
			this.charVoiceList.Add("cv_" + c.ToString() + "08016");
			this.charVoiceList.Add("cv_" + c.ToString() + "08017");
			this.charVoiceList.Add("cv_" + c.ToString() + "08018");
			this.charVoiceList.Add("cv_" + c.ToString() + "08019");
			this.charVoiceList.Add("cv_" + c.ToString() + "08020");
			this.charVoiceList.Add("cv_" + c.ToString() + "08021");
			this.charVoiceList.Add("cv_" + c.ToString() + "08022");
		}
		public void Update()
		{
		}
		public void onHit()
		{
			this.onDMstart = true;
		}



		/// <summary>
		/// The thresholds are cumulative: pow 250 runs DelRise and removes the co2 group, and only
		/// pow 300 or more also removes the co group; below 100 nothing happens.
		/// </summary>
		public void delBuffs(int pow)
		{
			Buff arg = this.chara.buff;
			List<string> co = new List<string>
			{
				"BU001",
				"BU002",
				"BU012",
				"BU015",
				"BU030",
				"BU031",
				"BU032",
				"BU052",
				"BU053"
			};
			List<string> co2 = new List<string>
			{
				"BU003",
				"BU004",
				"BU005",
				"BU006",
				"BU007",
				"BU008",
				"BU011",
				"BU013",
				"BU014",
				"BU016",
				"BU017",
				"BU018",
				"BU019",
				"BU020",
				"BU022",
				"BU024",
				"BU025",
				"BU026",
				"BU027",
				"BU028",
				"BU029",
				"BU034",
				"BU035",
				"BU036",
				"BU037",
				"BU038",
				"BU039",
				"BU040",
				"BU041",
				"BU042",
				"BU043",
				"BU044",
				"BU045",
				"BU054",
				"BU055",
				"BU056",
				"BU057",
				"BU058",
				"BU059",
				"BU060"
			};
			if (pow >= 100)
			{
				this.chara.DelRise();
			}
			if (pow >= 200)
			{
				arg.DelBuff(co2);
			}
			if (pow >= 300)
			{
				arg.DelBuff(co);
			}
		}
		/// <summary>
		/// Both this and delFall do nothing while the character carries DE030.
		/// </summary>
		public void delDebs(int co)
		{
			if (!this.chara.debuff.FindBuff("DE030"))
			{
				this.chara.debuff.DelBuff(co);
			}
		}
		public void delFall(int co)
		{
			if (!this.chara.debuff.FindBuff("DE030"))
			{
				this.chara.DelFall(co);
			}
		}
		public void shorteningRecast(int val)
		{
			// Integer division by 10 truncates, so val 25 shortens recasts by 2 and any val below
			// 10 passes 0.
			this.chara.shorteningRecast(val / 10);
		}
		public void buffExtension(int ex)
		{
			this.chara.buff.BuffExtension(ex);
		}
		public void debuffExtension(int ex)
		{
			this.chara.debuff.BuffExtension(ex);
		}
		/// <summary>
		/// Lays the buff plates out in rows of three under the member: j / 3 picks the row and j %
		/// 3 the column. For example j = 4 gives row 1 and column 1, so the plate sits at x[P] with
		/// y = -4.85 - 0.4 = -5.25.
		/// </summary>
		public void onBuffsPanel(int hit, Buff buffs)
		{
			// A fresh list on every call; earlier plates are not tracked or destroyed here.
			this.panels = new List<GameObject>();
			for (int i = 0; i < buffs.data.Count; i++)
			{
				this.panels.Add(Object.Instantiate<GameObject>(this.mobCon.billboards[4]));
			}
			for (int j = 0; j < buffs.data.Count; j++)
			{
				int num = j / 3;
				float num2 = this.x[this.P];
				int num3 = j % 3;
				// Column 0 shifts 0.4 left, column 2 shifts 0.4 right, and column 1 stays centred
				// on x[P].
				if (num3 != 0)
				{
					if (num3 == 2)
					{
						num2 += 0.4f;
					}
				}
				else
				{
					num2 += -0.4f;
				}
				this.panels[j].transform.position = new Vector3(num2 + 5000f, -4.85f - num * 0.4f, 0f);
				this.panels[j].transform.localScale = new Vector3(1.25f, 1.25f, 1f);
				this.panels[j].GetComponent<PanelBillboard>().SetPlate(buffs.data[j]);
				this.panels[j].GetComponent<SpriteRenderer>().sortingOrder = 1;
				// MoveFrom and ScaleFrom animate from y -3.5 and zero width to the placed values,
				// and the duration is scaled by waitTimePar().
				iTween.MoveFrom(this.panels[j], iTween.Hash(new object[]
				{
					"y",
					-3.5f,
					"time",
					0.5f * this.mm.waitTimePar(),
					"easeType",
					iTween.EaseType.easeOutQuad
				}));
				iTween.ScaleFrom(this.panels[j], iTween.Hash(new object[]
				{
					"x",
					0f,
					"time",
					0.5f * this.mm.waitTimePar(),
					"easeType",
					iTween.EaseType.easeOutQuad
				}));
			}
		}
		/// <summary>
		/// Turns skill effect ids into extra plates: only AT025 produces one, and each occurrence
		/// adds its own plate stacked 0.4 lower than the previous one. Its sorting order is 0,
		/// below the buff plates' 1.
		/// </summary>
		public void AllPurposePanel(List<string> sid)
		{
			this.allPurpose = new List<GameObject>();
			List<string> list = new List<string>();
			for (int i = 0; i < sid.Count; i++)
			{
				if (sid[i] == "AT025")
				{
					list.Add("panel_nonResistance");
				}
			}
			for (int j = 0; j < list.Count; j++)
			{
				this.allPurpose.Add(Object.Instantiate<GameObject>(this.mobCon.billboards[4]));
			}
			for (int k = 0; k < this.allPurpose.Count; k++)
			{
				this.allPurpose[k].transform.position = new Vector3(this.x[this.P] + 5000f, -4.85f - k * 0.4f, 0f);
				this.allPurpose[k].transform.localScale = new Vector3(1.25f, 1.25f, 1f);
				this.allPurpose[k].GetComponent<PanelBillboard>().SetPlate(list[k]);
				this.allPurpose[k].GetComponent<SpriteRenderer>().sortingOrder = 0;
				iTween.MoveFrom(this.allPurpose[k], iTween.Hash(new object[]
				{
					"y",
					-3.5f,
					"time",
					0.5f * this.mm.waitTimePar(),
					"easeType",
					iTween.EaseType.easeOutQuad
				}));
				iTween.ScaleFrom(this.allPurpose[k], iTween.Hash(new object[]
				{
					"x",
					0f,
					"time",
					0.5f * this.mm.waitTimePar(),
					"easeType",
					iTween.EaseType.easeOutQuad
				}));
			}
		}
		/// <summary>
		/// Shows the plates first, then routes each buff by CheckID(): 0 goes to SetFall, 1 to
		/// SetRise unless DE009 is present, 3 to the debuff list, 7 to the buff list, and 4, 5, 6
		/// or any other value are ignored.
		/// </summary>
		public void onBuffsSet(int hit, Buff buffs)
		{
			this.onBuffsPanel(hit, buffs);
			for (int i = 0; i < buffs.data.Count; i++)
			{
				int num = buffs.data[i].CheckID();
				if (num != 0)
				{
					if (num != 1)
					{
						switch (num)
						{
						case 3:
						{
							// These FindIndex checks scan the whole batch rather than item i, so
							// their outcome is the same for every case-3 item in the batch.
							if (buffs.data.FindIndex((BuffData a) => a.id == "DE001") > -1)
							{
								this.DE001 = true;
							}
							this.chara.debuff.SetBuff(buffs.data[i]);
							if (buffs.data.FindIndex((BuffData a) => a.id == "DE015") > -1)
							{
								this.chara.replacement = false;
							}
							if (buffs.data.FindIndex((BuffData a) => a.id == "DE009") > -1)
							{
								this.chara.buff.DelBuff("BU017");
							}
							break;
						}
						case 4:
						case 5:
						case 6:
							break;
						case 7:
						{
							// BU018 is looked up in the incoming batch and its power is changed in
							// place before it is stored. Power gains 100 when cmdInputNow.attackNo
							// equals this member's slot; otherwise power is replaced with the id
							// of the character at that slot.
							BuffData buffData = buffs.data.Find((BuffData a) => a.id == "BU018");
							if (buffData != null)
							{
								if (this.mm.bc.attSkill.scope == 7)
								{
									if (this.mm.bc.cmdInputNow.attackNo == this.P)
									{
										buffData.power += 100;
									}
									else
									{
										buffData.power = this.mm.pp[this.mm.pl.member[this.mm.bc.cmdInputNow.attackNo]].id;
									}
								}
								else
								{
									buffData.power += 100;
									// Outside scope 7, the buff is also stored on the character at
									// slot cmdInputNow.attackNo; this happens after the +100 and
									// before power may be replaced by that character's id.
									this.mm.pp[this.mm.pl.member[this.mm.bc.cmdInputNow.attackNo]].buff.SetBuff(buffs.data[i]);
									if (this.mm.bc.cmdInputNow.attackNo != this.P)
									{
										buffData.power = this.mm.pp[this.mm.pl.member[this.mm.bc.cmdInputNow.attackNo]].id;
									}
								}
							}
							// While DE009 is present, no case-7 buff is stored on this member.
							// With BU012 in the batch, the wall is set as well. With skill 60, the
							// buff is stored only if sp.now is above zero.
							if (!this.chara.debuff.FindBuff("DE009"))
							{
								BuffData buffData2 = buffs.data.Find((BuffData a) => a.id == "BU012");
								if (buffData2 != null)
								{
									this.chara.SetWall(buffData2);
									this.chara.buff.SetBuff(buffs.data[i]);
								}
								else if (this.mm.bc.cmdInputNow.GetSkill().id != 60)
								{
									this.chara.buff.SetBuff(buffs.data[i]);
								}
								else if (this.chara.sp.now > 0)
								{
									this.chara.buff.SetBuff(buffs.data[i]);
								}
							}
							break;
						}
						default:
							continue;
						}
					}
					else
					{
						if (!this.chara.debuff.FindBuff("DE009"))
						{
							// Substring(2) drops the two-letter prefix, and the number left, minus
							// one, is the slot index; an id ending in "03" after its prefix gives
							// slot 2.
							this.chara.SetRise(int.Parse(buffs.data[i].id.Substring(2)) - 1, buffs.data[i]);
							continue;
						}
						continue;
					}
				}
				else
				{
					this.chara.SetFall(int.Parse(buffs.data[i].id.Substring(2)) - 1, buffs.data[i]);
				}
			}
		}
		/// <summary>
		/// Spawns only visuals and sounds; HP and MP are changed separately by damageCulc. A damage
		/// of 0 shows a miss plate, and any other value shows a number billboard. spe above zero
		/// always triggers onExtraEffect, even on a miss.
		/// </summary>
		public void onDamage(int hit, int damage, int kill, int spe, bool sw, bool cr, bool re, bool bl, int c)
		{
			this.plate.Clear();
			this.plate = new List<GameObject>
			{
				null,
				null,
				null
			};
			List<string> list = new List<string>();
			// Skill effect ids are gathered only outside the round-end process, and the extra
			// plates appear only for positive damage.
			if (!this.mm.roundEndProcess)
			{
				foreach (SkillEffect skillEffect in this.mm.bc.attSkill.effect)
				{
					list.Add(skillEffect.id);
				}
				if (damage > 0)
				{
					this.AllPurposePanel(list);
				}
			}
			if (damage == 0)
			{
				if (!this.mobCon.counter)
				{
					this.dmPanel = Object.Instantiate<GameObject>(this.mobCon.billboards[4]);
					this.dmPanel.transform.position = new Vector3(this.x[this.P] + 5000f, -4.25f + 0.75f * c, 0f);
					this.dmPanel.GetComponent<PanelBillboard>().SetMiss();
					this.dmPanel.transform.localScale = new Vector3(2f, 2f, 1f);
				}
			}
			else
			{
				if (!this.mobCon.counter && damage > 0)
				{
					// The else-if chain gives critical priority over resist and resist over block,
					// so at most one of the three plates exists per hit.
					if (cr)
					{
						this.plate[0] = Object.Instantiate<GameObject>(this.mobCon.billboards[4]);
						this.plate[0].transform.position = new Vector3(this.x[this.P] + 5000f, -4.25f + 0.75f * c, 0f);
						this.plate[0].transform.localScale = new Vector3(1.5f, 1.5f, 1f);
						this.plate[0].GetComponent<PanelBillboard>().SetCritical();
					}
					else if (re)
					{
						this.plate[1] = Object.Instantiate<GameObject>(this.mobCon.billboards[4]);
						this.plate[1].transform.position = new Vector3(this.x[this.P] + 5000f, -4.25f + 0.75f * c, 0f);
						this.plate[1].transform.localScale = new Vector3(1.5f, 1.5f, 1f);
						this.plate[1].GetComponent<PanelBillboard>().SetResist();
					}
					else if (bl)
					{
						this.sounds.PlaySound(string.Empty, "se/SE0039_armupgrade1", 0f);
						this.plate[2] = Object.Instantiate<GameObject>(this.mobCon.billboards[4]);
						this.plate[2].transform.position = new Vector3(this.x[this.P] + 5000f, -4.25f + 0.75f * c, 0f);
						this.plate[2].transform.localScale = new Vector3(1.5f, 1.5f, 1f);
						this.plate[2].GetComponent<PanelBillboard>().SetBlock();
					}
					if (cr | re | bl)
					{
						for (int i = 0; i < this.plate.Count; i++)
						{
							if (!(this.plate[i] == null))
							{
								// The delay is i * 0.25 seconds, so the block plate in slot 2
								// starts 0.5 s after the hit while the critical plate starts at
								// once.
								iTween.MoveFrom(this.plate[i], iTween.Hash(new object[]
								{
									"y",
									-1f,
									"time",
									0.5f,
									"delay",
									(double)i * 0.25,
									"easeType",
									iTween.EaseType.easeOutQuad
								}));
								iTween.ScaleFrom(this.plate[i], iTween.Hash(new object[]
								{
									"x",
									0f,
									"time",
									0.5f,
									"delay",
									(double)i * 0.25,
									"easeType",
									iTween.EaseType.easeOutQuad
								}));
							}
						}
					}
				}
				if (sw)
				{
					// Even indexes are used for damage of zero or more and odd ones for negative
					// values, whose magnitude is shown. For example, -30 with sw false picks
					// billboards[3] and displays 30.
					this.dmPanel = Object.Instantiate<GameObject>(this.mobCon.billboards[(damage >= 0) ? 0 : 1]);
				}
				else
				{
					this.dmPanel = Object.Instantiate<GameObject>(this.mobCon.billboards[(damage >= 0) ? 2 : 3]);
				}
				// The vertical position rises 0.75 per unit of c, so c = 2 places the number at y
				// = -2.75.
				this.dmPanel.transform.position = new Vector3(this.x[this.P] + 5000f, -4.25f + 0.75f * c, 0f);
				this.dmPanel.GetComponent<DamageBillboard>().SetValue((damage >= 0) ? damage : -damage);
				this.dmPanel.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
				if (this.dmPanel != null)
				{
					iTween.MoveFrom(this.dmPanel, iTween.Hash(new object[]
					{
						"y",
						-3f,
						"time",
						0.5f,
						"easeType",
						iTween.EaseType.easeOutQuad
					}));
					iTween.ScaleFrom(this.dmPanel, iTween.Hash(new object[]
					{
						"x",
						0f,
						"time",
						0.5f,
						"easeType",
						iTween.EaseType.easeOutQuad
					}));
				}
				if (kill > 0)
				{
					this.klPanel = Object.Instantiate<GameObject>(this.mobCon.billboards[4]);
					this.klPanel.GetComponent<PanelBillboard>().SetKiller(kill);
					this.klPanel.transform.position = new Vector3(this.x[this.P] + 5000f, -3.9f, 0f);
					this.klPanel.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
					iTween.MoveFrom(this.klPanel, iTween.Hash(new object[]
					{
						"y",
						0.5f,
						"time",
						0.5f,
						"easeType",
						iTween.EaseType.easeOutQuad
					}));
					iTween.ScaleFrom(this.klPanel, iTween.Hash(new object[]
					{
						"x",
						0f,
						"time",
						0.5f,
						"easeType",
						iTween.EaseType.easeOutQuad
					}));
				}
			}
			if (spe > 0)
			{
				this.onExtraEffect(spe);
			}
		}
		/// <summary>
		/// Draws a smaller secondary number from billboards[0], 0.25 to the right of the slot and
		/// at a fixed height; the c argument does not affect placement here.
		/// </summary>
		public void onAddDamage(int damage, int c)
		{
			this.adPanel = Object.Instantiate<GameObject>(this.mobCon.billboards[0]);
			this.adPanel.transform.position = new Vector3(this.x[this.P] + 5000f + 0.25f, -3.8f, 0f);
			this.adPanel.GetComponent<DamageBillboard>().SetValue(damage);
			this.adPanel.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
			iTween.MoveFrom(this.adPanel, iTween.Hash(new object[]
			{
				"y",
				-3f,
				"time",
				0.5f,
				"easeType",
				iTween.EaseType.easeOutQuad
			}));
			iTween.ScaleFrom(this.adPanel, iTween.Hash(new object[]
			{
				"x",
				0f,
				"time",
				0.5f,
				"easeType",
				iTween.EaseType.easeOutQuad
			}));
		}
		public void onExtraEffect(int n)
		{
			string appendix = string.Empty;
			// Values 1 to 3 are remapped to particle 57 with their own sound; any other n is used
			// directly as the particle index and the sound path stays empty.
			if (n >= 1 && n <= 3)
			{
				n = 57;
				appendix = "se/SE0094_deaddamage.01";
			}
			// Particles are created only when effectLevel is below 3, but the sound is played at
			// every level.
			if (this.mm.effectLevel < 3)
			{
				this.effect = Object.Instantiate<GameObject>(this.effCon.particles[n]);
				this.effect.transform.position = new Vector3(base.transform.position.x + 5000f, base.transform.position.y + 2f, base.transform.position.z);
			}
			this.sounds.PlaySound(string.Empty, appendix, 0f);
		}
		/// <summary>
		/// Applies hp + ad to HP and mp to MP through CalcHP and writes the results back unless
		/// deadLimit is set. Trust experience, recast penalties and the skill-60 survival rule are
		/// applied only when sw is false.
		/// </summary>
		public void damageCulc(int hit, int hp, int ad, int mp, int spe, Buff buffs, bool sw = false)
		{
			int damage = 0;
			int hpNow = 0;
			int mpNow = 0;
			if (!sw)
			{
				if (hp < 0 || mp < 0)
				{
					this.mm.trustExp[this.chara.id] += 1;
				}
				// A downed member that is not under DE009 or DE022 earns trust experience equal to
				// the game difficulty when the current skill has RE002 or RE003.
				if (this.chara.status.hp.now < 1 && !this.chara.debuff.FindBuff("DE009") && !this.chara.debuff.FindBuff("DE022") && this.mm.bc.cmdInputNow.GetSkill().effect.FindIndex((SkillEffect a) => a.id == "RE002" || a.id == "RE003") != -1)
				{
					this.mm.trustExp[this.chara.id] += gameDatas.Instance.userData.GameData.difficulty;
				}
				if (this.chara.status.hp.now < 1 && this.mm.bc.cmdInputNow.GetSkill().id == 60 && this.chara.sp.now > 0)
				{
					// Lifting HP to 1 before the check below makes hp.now > 0 true, so the
					// incoming amount is applied to this member instead of being discarded.
					this.chara.status.hp.SetNow(1);
				}
				SkillEffect skillEffect = this.mm.bc.attSkill.effect.Find((SkillEffect a) => a.id == "AT024");
				if (skillEffect != null)
				{
					for (int i = 0; i < this.chara.palette[this.chara.paletteId].skills.Count; i++)
					{
						if (this.chara.palette[this.chara.paletteId].skills[i].skillData.recast > 0)
						{
							// Each positive recast gains its own value times (1 + power / 100);
							// recast 10 with power 50 becomes 10 + 15 = 25.
							this.chara.palette[this.chara.paletteId].skills[i].skillData.recast += (int)((double)this.chara.palette[this.chara.paletteId].skills[i].skillData.recast * (1.0 + 0.01 * (double)skillEffect.power));
						}
					}
				}
			}
			// The amount is applied only to a living member, or to a downed one with sp above zero
			// when hp + ad is negative; otherwise damage stays 0 and HP is left as it is.
			if (this.chara.status.hp.now > 0 || (this.chara.status.hp.now < 1 && this.chara.sp.now > 0 && hp + ad < 0))
			{
				damage = hp + ad;
			}
			// spe 3 sets the amount to the member's whole current HP, whatever hp and ad were.
			if (spe == 3)
			{
				damage = this.chara.status.hp.now;
			}
			hpNow = this.mm.CalcHP(this.chara.status.hp.now, this.chara.status.hp.max, damage);
			mpNow = this.mm.CalcHP(this.chara.status.mp.now, this.chara.status.mp.max, mp);
			// DE001 is removed by any nonzero hp + ad unless it arrived in this same batch, and
			// then the flag is cleared for the next call.
			if (this.chara.debuff.FindBuff("DE001") && hp + ad != 0 && !this.DE001)
			{
				this.chara.debuff.DelBuff("DE001");
			}
			this.DE001 = false;
			if (!this.deadLimit)
			{
				this.members.GetComponent<unitBlockControl>().hpImage.SetAnimeted(hpNow, 1f);
				this.members.GetComponent<unitBlockControl>().mpImage.SetAnimeted(mpNow, 1f);
				this.chara.status.hp.now = hpNow;
				this.chara.status.mp.now = mpNow;
				if (hp + ad > 0)
				{
					// The value written here is 1 for positive hp + ad and 0 otherwise; onDead
					// writes 2 for this slot.
					this.pCon.DeadHitPassives[this.P] = 1;
				}
				else
				{
					this.pCon.DeadHitPassives[this.P] = 0;
				}
			}
			// The value from CheckBuff("BU061") indexes mm.pp, and unitChanged decides whether the
			// unit is released or transformed.
			if (this.chara.buff.FindBuff("BU061"))
			{
				int num4 = this.chara.buff.CheckBuff("BU061");
				CharaDataSet charaDataSet = this.mm.pp[num4];
				if (this.chara.unitChanged)
				{
					this.mm.pl.releaseUnit(this.chara.id, num4, this.P, this.members);
				}
				else
				{
					this.mm.pl.transformUnit(num4, this.chara.id, this.P, this.members);
				}
			}
			// A changed unit whose MP or HP drops below 1 is released back to the id stored in
			// metamorphosis, with its own particle and sound.
			if (this.chara.unitChanged && (this.chara.status.mp.now < 1 || this.chara.status.hp.now < 1))
			{
				if (this.mm.effectLevel < 3)
				{
					this.effect = Object.Instantiate<GameObject>(this.effCon.particles[21]);
					this.effect.transform.position = new Vector3(this.x[this.P] + 5000f, base.transform.position.y - 2f, base.transform.position.z);
				}
				this.sounds.PlaySound(string.Empty, "se/SE0371_gravity.magic03", 0f);
				this.mm.pl.releaseUnit(this.chara.id, this.chara.metamorphosis, this.P, this.members);
			}
			// damage > 0 means death is only triggered by damage, never by a heal. deadLimit makes
			// sure onDead runs at most once.
			if (this.chara.status.hp.now == 0 && !this.deadLimit && damage > 0)
			{
				this.pCon.deadlyFlag = true;
				this.deadLimit = true;
				this.onDead();
				this.mm.statusPanels.status.GetComponent<memberStatusControl>().membersview.OnDrawUpdate();
			}
		}
		/// <summary>
		/// For each passive in this slot's list, computes an amount with hitHealCha and shows it.
		/// Without RE004 the amount is subtracted from the value passed to CalcHP for HP; with
		/// RE004 it goes to MP instead, and the other stat gets 0. For example, 40 without RE004
		/// becomes CalcHP(hp, max, -40) and leaves MP unchanged.
		/// </summary>
		public void onPassiveHit(int eff)
		{
			for (int i = 0; i < this.pCon.DeadHitPassiveSkill[this.P].Count; i++)
			{
				CharaDataSet charaDataSet = gameDatas.Instance.userData.CharaData[this.pCon.DeadHitPassiveSkill[this.P][i].characters];
				int num = this.mm.bc.hitHealCha(this.pCon.DeadHitPassiveSkill[this.P][i], charaDataSet, this.chara);
				this.atPanel = Object.Instantiate<GameObject>(this.mobCon.billboards[4]);
				if (eff == 1 || eff == 3)
				{
					eff = 83;
					this.sounds.PlaySound(string.Empty, "se/SE0342_light.magic08", 0f);
					this.atPanel.GetComponent<PanelBillboard>().SetAutoRevive();
				}
				else
				{
					eff = 64;
					this.sounds.PlaySound(string.Empty, "se/SE0335_light.magic01", 0f);
					this.atPanel.GetComponent<PanelBillboard>().SetAutoHealing();
				}
				if (this.mm.effectLevel < 3)
				{
					this.effect = UnityEngine.Object.Instantiate<GameObject>(this.effCon.particles[eff]);
					this.effect.transform.position = new Vector3(this.x[this.P] + 5000f, base.transform.position.y - 2f, 0f);
				}
				this.atPanel.GetComponent<SpriteRenderer>().sortingOrder = 1;
				this.atPanel.transform.position = new Vector3(this.x[this.P] + 5000f, -3.9f, 0f);
				this.atPanel.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
				iTween.MoveFrom(this.atPanel, iTween.Hash(new object[]
				{
					"y",
					0.5f,
					"time",
					0.5f,
					"easeType",
					iTween.EaseType.easeOutQuad
				}));
				iTween.ScaleFrom(this.atPanel, iTween.Hash(new object[]
				{
					"x",
					0f,
					"time",
					0.5f,
					"easeType",
					iTween.EaseType.easeOutQuad
				}));
				int num2 = 1;
				if (this.pCon.DeadHitPassiveSkill[this.P][i].effect.FindIndex((SkillEffect a) => a.id == "RE004") > -1)
				{
					num2 = 3;
				}
				this.dmPanel = Object.Instantiate<GameObject>(this.mobCon.billboards[num2]);
				this.dmPanel.transform.position = new Vector3(this.x[this.P] + 5000f, -3.6f, 0f);
				this.dmPanel.GetComponent<DamageBillboard>().SetValue(num);
				this.dmPanel.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
				iTween.MoveFrom(this.dmPanel, iTween.Hash(new object[]
				{
					"y",
					-3f,
					"time",
					0.5f,
					"easeType",
					iTween.EaseType.easeOutQuad
				}));
				iTween.ScaleFrom(this.dmPanel, iTween.Hash(new object[]
				{
					"x",
					0f,
					"time",
					0.5f,
					"easeType",
					iTween.EaseType.easeOutQuad
				}));
				int now = this.chara.status.hp.now;
				int num3 = this.mm.CalcHP(this.chara.status.hp.now, this.chara.status.hp.max, (num2 != 1) ? 0 : (-num));
				int now2 = this.chara.status.mp.now;
				int num4 = this.mm.CalcHP(this.chara.status.mp.now, this.chara.status.mp.max, (num2 != 3) ? 0 : (-num));
				this.members.GetComponent<unitBlockControl>().hpImage.SetAnimeted(num3, 1f);
				this.members.GetComponent<unitBlockControl>().mpImage.SetAnimeted(num4, 1f);
				this.chara.status.hp.now = num3;
				this.chara.status.mp.now = num4;

				// A CU004 effect on the passive also extends this member's buffs by its power at
				// the passive's level.
				SkillEffect skillEffect = this.pCon.DeadHitPassiveSkill[this.P][i].effect.Find((SkillEffect a) => a.id == "CU004");
				if (skillEffect != null)
				{
					this.buffExtension(skillEffect.GetPower(this.pCon.DeadHitPassiveSkill[this.P][i].level));
				}
			}
		}
		/// <summary>
		/// When CheckResurrection succeeds, only the debuffs are cleared and deadLimit is reopened
		/// so the member can die again later. deadlyFlag is reset on both paths, after damageCulc
		/// set it.
		/// </summary>
		private void onDead()
		{
			if (this.chara.CheckResurrection())
			{
				if (this.mm.effectLevel < 3)
				{
					this.effect = Object.Instantiate<GameObject>(this.effCon.particles[83]);
					this.effect.transform.position = new Vector3(this.x[this.P] + 5000f, base.transform.position.y - 3f, -3f);
				}
				this.chara.debuff.Clear();
				this.deadLimit = false;
			}
			else
			{
				// Random.Range with int bounds excludes the upper one, so the voice index is 2 or
				// 3.
				this.sounds.PlaySound("dead", "voice/" + this.charVoiceList[Random.Range(2, 4)], 0f);
				int num = Random.Range(0, 100);
				// The GetMstoneEffect(59) chance is capped at 0.5 and compared with a roll of 0 to
				// 99; 0.3 spares the sp point on rolls 0 to 29, a 30% chance.
				float num2 = this.chara.GetMstoneEffect(59);
				num2 = ((num2 > 0.5f) ? 0.5f : num2);
				if (num2 * 100f > (float)num)
				{
					if (this.mm.effectLevel < 3)
					{
						// These x offsets differ from the x field, so this particle is placed by
						// its own table, indexed by P.
						float[] array = new float[]
						{
							-6.3f,
							-4f,
							-1.68f,
							0.82f,
							3.1f,
							5.4f
						};
						Object.Instantiate<GameObject>(this.effCon.particles[21]).transform.position = new Vector3(array[this.P] + 5000f, base.transform.position.y - 3f, -3f);
					}
					this.sounds.PlaySound(string.Empty, "se/SE0386_healingmagic.09", 0f);
				}
				else
				{
					this.chara.sp.Sub(1);
				}
				BuffData buffData = this.chara.buff.data.Find((BuffData a) => a.id == "BU018");
				// When this member's BU018 has power above 100, BU018 is removed from all six
				// party slots that hold a character.
				if (buffData != null && buffData.power > 100)
				{
					for (int i = 0; i < 6; i++)
					{
						CharaDataSet chara = this.pl.GetChara(i);
						if (chara != null)
						{
							chara.buff.DelBuff("BU018");
						}
					}
				}
				this.chara.buff.Clear();
				this.chara.debuff.Clear();
				this.chara.replacement = true;
				this.pCon.DeadHitPassives[this.P] = 2;
			}
			this.pCon.deadlyFlag = false;
		}
		/// <summary>
		/// Always stops tweens on the members panel, not on obj; obj is destroyed only when one is
		/// passed.
		/// </summary>
		private void tweenStop(GameObject obj = null)
		{
			iTween.Stop(this.members);
			if (obj != null)
			{
				Object.Destroy(obj);
			}
		}
		/// <summary>
		/// While one delay is waiting, later calls finish at once without running their action, so
		/// overlapping requests are dropped rather than queued.
		/// </summary>
		private IEnumerator DelayMethod(float waitTime, System.Action action)
		{
			if (!this.isRunning)
			{
				this.isRunning = true;
				yield return new WaitForSeconds(waitTime);
				action();
				this.isRunning = false;
			}
			yield break;
		}
	}
}
