/*
 * Drives the on-screen life of one enemy unit in battle, whose data sits at
 * mobCon.monsterParty.member[G].monsterData[M]. It applies damage, buffs and debuffs to that data,
 * spawns billboard panels and particles beside the sprite, and runs iTween motions. Motions end in
 * tweenStop, which reads the moved string to finish a pending death (Clear) or spawn (existence
 * set true) and otherwise returns the unit to idle. Death starts from Update, deadInit or
 * deadInitDots, each of which launches OnDead; deadInit also clears diagnosis so Update's death
 * check can run again. Attack motions finish in onAttack2, which sets mobCon.motionEnd directly or
 * through objDel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BattleSystem;
using CoreSystem;

namespace BattleSystem
{
    public class unitController : MonoBehaviour
    {
        public GameObject DeadParticle;
        public GameObject SpawnParticle;
        private mainmenu mm;

        /// <summary>
        /// Flat index built from G and M with a stride of 6; for G = 2 and M = 3 it returns 15.
        /// onBuffs and deadInitDots pack a group and index with a stride of 5 instead, so the two
        /// encodings are not interchangeable.
        /// </summary>
        public int N
        {
            get
            {
                return (6 * G) + M;
            }
        }
        /// <summary>
        /// G selects the entry in mobCon.monsterParty.member and M the entry in its monsterData;
        /// nearly every method reaches the unit's data through this pair, and M also indexes the
        /// parent GroupSelecter's deathCheck and deathFlags arrays.
        /// </summary>
        public int G;
        public int M;

        private MobController mobCon;
        private PlayerController pCon;
        private EffectController effCon;

        /// <summary>
        /// Resting position of the sprite: tweenStop, tweenStop2 and onAttack2 snap the transform
        /// back to it, and panel, particle and motion-path positions are offsets from it.
        /// </summary>
        public Vector3 vec;
        private GameObject particle;
        private GameObject dmPanel;
        private GameObject adPanel;
        private GameObject klPanel;
        private GameObject effect;
        private GameObject spEffect;
        /// <summary>
        /// onDamage replaces this with a three-slot list, so the fourth slot exists only until its
        /// first call.
        /// </summary>
        private List<GameObject> plate = new List<GameObject> { null, null, null, null }; //クリティカル・レジスト・ブロック・一斉攻撃時
        public Material grayScale;
        public Material mobSprite;
        List<GameObject> panels;
        List<GameObject> allPurpose;
        private bool hits;
        private string moved;
        /// <summary>
        /// Set true by tweenStop after a spawn motion; startLimitBreak and endLimitBreak act only
        /// while it is true, and Update requires it before running the death check.
        /// </summary>
        public bool existence;
        private bool onDMstart; //onDamage処理中フラグ
        private charaCutinMini2 ccm2;
        private MobSkillWindow msw;
        SoundManager5 sounds;
        private Coroutine DamageCoroutine;
        private Coroutine deadlyCoroutine;
        private bool limitBreak;
        /// <summary>
        /// Set by Update once its death check has run and cleared by deadInit, so the check runs at
        /// most once between deadInit calls.
        /// </summary>
        private bool diagnosis;
        /// <summary>
        /// Index of this unit's slot in mobCon.collectFlags, or -1 when none is held; deadInit
        /// claims a slot and Clear writes false into it and resets this to -1.
        /// </summary>
        private int collectFlagsNumber = -1;
        /// <summary>
        /// Set by onBuffs when DE001 is present on the unit's debuffs after a state debuff is
        /// applied; damageCulc then leaves DE001 in place for that damage.
        /// </summary>
        private bool DE001;
        private bool isDead;//死亡演出再生フラグ
        private DebugWindow DW;

        /// <summary>
        /// Maps the moved string to the action tweenStop takes: 0 runs Clear, 1 finishes a spawn.
        /// Any other value, including null, falls through to onIdle.
        /// </summary>
        private static readonly Dictionary<string, int> event2action = new Dictionary<string, int>(2)
        {
          { "onDead", 0 },
          { "onSpawn", 1 }
        };

        /// <summary>
        /// Looks up the controllers by scene object name before Update first uses mobCon, mm and
        /// DW; a missing object makes GameObject.Find return null and the GetComponent call throw.
        /// </summary>
        private void Awake()
        {
            mobCon = GameObject.Find("MobController").GetComponent<MobController>(); ;
            pCon = GameObject.Find("PlayerController").GetComponent<PlayerController>(); ;
            effCon = GameObject.Find("EffectController").GetComponent<EffectController>(); ;
            mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
            DW = GameObject.Find("debugWindow").GetComponent<DebugWindow>();
        }

        private void Start()
        {
            ccm2 = GameObject.Find("commandFace").GetComponent<charaCutinMini2>();
            msw = GameObject.Find("commandFace").GetComponent<MobSkillWindow>();
            sounds = SoundManager5.Instance;
        }

        // Update is called once per frame
        public void Update()
        {
            // Polled every frame; both calls are guarded by the limitBreak flag, so the yellow
            // tween starts once and tweenStop runs once per change rather than every frame.
            if (mobCon.monsterParty.limitBreak.CheckLimitBreak())
            {
                startLimitBreak();
            }
            else
            {
                endLimitBreak();
            }
            // Rebuilds the diagnostic line for this group each frame; the bracketed value beside
            // each label is the state the condition below needs.
            DW.GS_Diagnosis[this.G] = "死亡診断 counter(F):" + mobCon.counter +
                " diagnosis(F):" + diagnosis +
                " existence(T):" + existence +
                " attSkill.hit(≧2):" + mm.bc.attSkill.hit +
                " lastAttack(T):" + mm.lastAttack +
                " display(≧1):" + mm.bc.attSkill.display + "\n";

            // Death check for the multi-hit case: it runs only outside a counter, while existence
            // is true, with more than one hit, the last attack flagged and display positive.
            // deadInit's immediate branch needs a counter, display 0, or display 1 with hit 1, so
            // the two sets of conditions are disjoint.
            if (!mobCon.counter && !diagnosis && existence && mm.bc.attSkill.hit > 1 && mm.lastAttack && mm.bc.attSkill.display > 0)
            {
                // Uses <= 0 where deadInit and deadInitDots test == 0. A surviving unit is marked
                // true in the parent GroupSelecter's deathCheck[M].
                if (mobCon.monsterParty.member[G].monsterData[M].status.hp.now <= 0)
                {
                    mobCon.deadlyFlag = true;
                    StartCoroutine(OnDead());
                }
                else
                {
                    this.transform.parent.gameObject.GetComponent<GroupSelecter>().deathCheck[M] = true;
                }
                // Set in both branches, so this check fires once until deadInit clears it.
                diagnosis = true;
            }
        }

        //待機アニメーション
        public void onIdle()
        {
            // Idle motion plays only when effectLevel is 0 or lower; at higher levels the sprite
            // is left still. Random durations and delays give each unit its own timing, and
            // pingPong keeps scale and position oscillating until an iTween.Stop.
            if (mm.effectLevel <= 0)
            {
                Renderer _renderer = gameObject.GetComponent<SpriteRenderer>();
                _renderer.enabled = true;
                iTween.ScaleTo(gameObject, iTween.Hash(
                "x", 1.01, "y", 1.02, "time", Random.Range(3f, 3.5f), "delay", Random.Range(0f, 0.25f),
                "looptype", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
                iTween.MoveBy(gameObject, iTween.Hash(
                "y", 0.001, "time", Random.Range(4f, 4.5f), "delay", Random.Range(0f, 0.25f),
                "looptype", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
                // Stops any stored deadlyCoroutine when idle resumes.
                if (deadlyCoroutine != null)
                {
                    StopCoroutine(deadlyCoroutine);
                }
            }
        }

        //リミットブレイクの有効化
        public void startLimitBreak()
        {
            // The limitBreak flag keeps Update's per-frame call from stacking a new looping colour
            // tween every frame.
            if (existence && !limitBreak)
            {
                iTween.ColorTo(gameObject, iTween.Hash("color", new Color(0.9f, 0.9f, 0.3f, 1), "time", 0.3f, "looptype", iTween.LoopType.pingPong));
                limitBreak = true;
            }
        }

        //リミットブレイクの無効化
        public void endLimitBreak()
        {
            if (existence && limitBreak)
            {
                // tweenStop resets colour, scale and position and also runs the moved dispatch, so
                // ending limit break finishes a pending spawn or death, or otherwise restarts
                // onIdle.
                tweenStop();
                limitBreak = false;
            }
        }

        //強化魔法消滅エフェクト
        public void delBuffs(int pow)
        {
            Buff mainBuff = mobCon.monsterParty.member[G].monsterData[M].buff;
            List<string> noDels = new List<string> { "BU001", "BU002", "BU012", "BU015", "BU030", "BU031", "BU032", "BU052", "BU053" };
            List<string> delBuffs = new List<string> { "BU003", "BU004", "BU005", "BU006", "BU007", "BU008", "BU011", "BU013", "BU014", "BU016", "BU017", "BU018", "BU019", "BU020", "BU022", "BU024", "BU025", "BU026", "BU027", "BU028", "BU029", "BU034", "BU035", "BU036", "BU037", "BU038", "BU039", "BU040", "BU041", "BU042", "BU043", "BU044", "BU045", "BU054", "BU055", "BU056", "BU057", "BU058", "BU059", "BU060" };

            // Thresholds are cumulative: pow 250 resets rises and removes the delBuffs list but
            // keeps the noDels list; pow 300 or more also removes noDels; pow below 100 removes
            // nothing.
            if (pow >= 100)    //1xx
            {
                mobCon.monsterParty.member[G].monsterData[M].DelRise();  //ステータス上昇値初期化
            }
            if (pow >= 200)//2xx
            {
                mainBuff.DelBuff(delBuffs);   //状態異常
            }
            if (pow >= 300)//3xx
            {
                mainBuff.DelBuff(noDels);   //全バフ
            }
        }

        //弱体魔法消滅エフェクト
        public void delDebs(int co)
        {
            // While the unit carries DE030, neither this nor delFall removes anything.
            if (!mobCon.monsterParty.member[G].monsterData[M].debuff.FindBuff("DE030"))
            {
                mobCon.monsterParty.member[G].monsterData[M].debuff.DelBuff(co); //spe-1は現在解除された弱化魔法IDが一致する数値がくる
            }
        }

        //弱体魔法（落下系）消滅エフェクト
        public void delFall(int co)
        {
            if (!mobCon.monsterParty.member[G].monsterData[M].debuff.FindBuff("DE030"))
            {
                mobCon.monsterParty.member[G].monsterData[M].DelFall(co); //落下のみ解除した場合
            }
        }

        //バフ効果延長
        public void buffExtension(int ex)
        {
            // Passes ex straight to the unit's buff list; debuffExtension does the same for its
            // debuff list.
            mobCon.monsterParty.member[G].monsterData[M].buff.BuffExtension(ex);
        }

        //デバフ効果延長
        public void debuffExtension(int ex)
        {
            mobCon.monsterParty.member[G].monsterData[M].debuff.BuffExtension(ex);
        }

        //バフ/デバフ
        public void onBuffs(int hit, Buff buffs)
        {
            // Cleared first so only the debuffs applied in this call can set it.
            DE001 = false;
            // Raises every panel by 0.5 when M is 3 or more; the same shift appears in each panel
            // method.
            float shift = (M <= 2) ? 0f : 0.5f;
            panels = new List<GameObject>();
            // Creates one panel per buff entry up front, so panels[i] lines up with buffs.data[i]
            // in the display loop.
            for (int i = 0; i < buffs.data.Count; i++)
            {
                panels.Add(Instantiate(mobCon.billboards[4] as GameObject));
            }
            for (int i = 0; i < buffs.data.Count; i++)
            {
                switch (buffs.data[i].CheckID())
                {
                    case 0: //デバフ（落下系）
                        // The slot comes from the id's characters after the first two, minus one:
                        // a tail of 005 gives slot 4. A tail that isn't numeric makes int.Parse
                        // throw.
                        mobCon.monsterParty.member[G].monsterData[M].SetFall(int.Parse(buffs.data[i].id.Substring(2)) - 1, buffs.data[i]);
                        break;
                    case 1: //バフ（上昇系）
                        mobCon.monsterParty.member[G].monsterData[M].SetRise(int.Parse(buffs.data[i].id.Substring(2)) - 1, buffs.data[i]);
                        break;
                    case 3: //デバフ（状態異常系）
                        mobCon.monsterParty.member[G].monsterData[M].debuff.SetBuff(buffs.data[i]);
                        // Checks the whole debuff list, so a DE001 that was already present also
                        // sets the marker.
                        if (mobCon.monsterParty.member[G].monsterData[M].debuff.FindBuff("DE001"))
                        {
                            DE001 = true;
                        }
                        break;
                    case 7: //スキルステータスデバフ
                        BuffData powdef; //スキル威力ダウン
                        // Looks up BU018 anywhere in the incoming list, not just at index i, so
                        // every case-7 entry repeats this handling on that same BU018 entry.
                        if ((powdef = buffs.data.Find(a => a.id == "BU018")) != null)
                        {
                            //威力ダウン攻撃バフ付与
                            if (mm.bc.attSkill.scope == 7)    //対象が自分ならBU018は付与しない
                            {
                                if (mm.bc.cmdInputNow.attackNo == G && mm.bc.cmdInputNow.indexNo[0] == M) //自身に付与する場合（全体攻撃の時だけ起きる、powをスキップなし設定）
                                {
                                    powdef.power += 100;    //スキップは100のみ加算する。クリティカルで威力ダウンは例外対応
                                }
                                else
                                {
                                    // Packs the target as targetNo * 5 + indexNo[0]; targetNo 1
                                    // and index 2 give 7. deadInitDots compares against this
                                    // packing when the unit dies.
                                    powdef.power = (mm.bc.cmdInputNow.targetNo * 5) + mm.bc.cmdInputNow.indexNo[0];
                                }
                            }
                            else
                            {
                                powdef.power += 100;     //スキップは100のみ加算する。クリティカルで威力ダウンは例外対応
                                // Applies entry i to the command's target monster before power is
                                // overwritten with the packed target position.
                                mobCon.monsterParty.member[mm.bc.cmdInputNow.targetNo].monsterData[mm.bc.cmdInputNow.indexNo[0]].buff.SetBuff(buffs.data[i]);
                                powdef.power = (mm.bc.cmdInputNow.targetNo * 5) + mm.bc.cmdInputNow.indexNo[0];
                            }
                        }
                        //他、スキルステータス変化は個別で付与する場合はデバフ確定
                        mobCon.monsterParty.member[G].monsterData[M].buff.SetBuff(buffs.data[i]);
                        break;
                }
            }

            //表示
            int n = 0;
            // Lays panels out three per row, rows stacking upward by 0.3: i % 3 picks left
            // (-0.28), centre or right (+0.28) and i / 3 picks the row. With i = 4 the panel is
            // centred at vec.y + 0.9 + shift.
            for (int i = 0; i < buffs.data.Count; i++)
            {
                n = i / 3;
                float x = this.vec.x + 5000f;
                switch (i % 3)
                {
                    case 0:
                        x -= 0.28f;
                        break;
                    case 2:
                        x += 0.28f;
                        break;
                }
                Vector3 panelD = new Vector3(x, vec.y + 0.6f + (n * 0.3f) + shift, vec.z);
                panels[i].transform.position = panelD;
                panels[i].GetComponent<PanelBillboard>().SetPlate(buffs.data[i]);
                panels[i].gameObject.GetComponent<SpriteRenderer>().sortingOrder = 1;
                // MoveFrom and ScaleFrom animate from the given values to the position and scale
                // set above, giving a bounced drop-in and a horizontal pop.
                iTween.MoveFrom(panels[i], iTween.Hash("y", +0.5f, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
                iTween.ScaleFrom(panels[i], iTween.Hash("x", 0f, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
            }
        }

        //クリティカルブロック一斉攻撃等のバトルパネルの表示
        public void AllPurposePanel(List<string> sid)
        {
            // Only AT025 maps to a panel; other ids are ignored, so a list without it creates
            // nothing. Panels stack downward by 0.75 per index and their tween time scales with
            // waitTimePar.
            allPurpose = new List<GameObject>();
            List<string> alis = new List<string>();
            for (int i = 0; i < sid.Count; i++)
            {
                if (sid[i] == "AT025")
                {
                    alis.Add("panel_nonResistance");
                }
            }
            for (int i = 0; i < alis.Count; i++)
            {
                allPurpose.Add(Instantiate(mobCon.billboards[4] as GameObject));
            }
            float shift = (M <= 2) ? 0f : 0.5f;

            for (int i = 0; i < allPurpose.Count; i++)
            {
                allPurpose[i].transform.position = new Vector3(vec.x + 5000f, vec.y + shift - 0.75f * i, vec.z);
                allPurpose[i].transform.localScale = new Vector3(1.25f, 1.25f, 1.0f);
                allPurpose[i].GetComponent<PanelBillboard>().SetPlate(alis[i]);
                allPurpose[i].gameObject.GetComponent<SpriteRenderer>().sortingOrder = 0;
                iTween.MoveFrom(allPurpose[i], iTween.Hash("y", -3.5f, "time", 0.5f * mm.waitTimePar(), "easeType", iTween.EaseType.easeOutBounce));
                iTween.ScaleFrom(allPurpose[i], iTween.Hash("x", 0f, "time", 0.5f * mm.waitTimePar(), "easeType", iTween.EaseType.easeOutBounce));
            }
        }

        //ダメージ演出
        public void unitShaker(int hpDm, int mpDm)
        {
            float strength = 0.2f;
            float time = 0.5f;
            // A particle is created from particles[0] on every call and handed to tweenStop, which
            // destroys it when the motion ends.
            particle = Instantiate(effCon.particles[0] as GameObject);

            //ダメージ・MPダメージ時はブルブル・HPMP回復時は点滅
            if (hpDm > 0 || mpDm > 0)
            {
                // Positive HP or MP damage takes priority over healing: hpDm 10 with mpDm -5
                // shakes. The shake's completion calls tweenStop(particle) through iTween's
                // oncomplete message, which also ends the looping red flash.
                iTween.ShakePosition(gameObject, iTween.Hash("x", strength, "y", strength, "time", time * mm.waitTimePar(), "oncomplete", "tweenStop", "oncompleteparams", particle, "oncompletetarget", gameObject));
                iTween.ColorTo(gameObject, iTween.Hash("color", new Color(1f, 0.3f, 0.3f), "time", 0.02f, "looptype", iTween.LoopType.loop));
            }
            else if (hpDm < 0 || mpDm < 0)
            {
                // The looping green flash has no completion of its own, so a delayed call stops it
                // after 1 second scaled by waitTimePar.
                iTween.ColorTo(gameObject, iTween.Hash("color", new Color(0.3f, 0.75f, 0.1f), "time", 0.04f, "looptype", iTween.LoopType.loop));
                StartCoroutine(DelayMethod(1f * mm.waitTimePar(), () =>
                {
                    tweenStop(particle);
                }));
            }
            else
            {
                // With no change only the delayed tweenStop runs, still resetting the sprite and
                // destroying the particle.
                StartCoroutine(DelayMethod(1f * mm.waitTimePar(), () =>
                {
                    tweenStop(particle);
                }));
            }
        }

        //パネル表示
        public void onDamage(int hit, int damage, int kill, int spe, bool sw, bool cr, bool re, bool bl, int c)
        {
            plate.Clear();
            plate = new List<GameObject> { null, null, null }; //クリティカル・レジスト・ブロック

            //居残りバトルパネル取得
            List<string> alis = new List<string>();
            // Lingering effect panels are skipped while mm.roundEndProcess is set and shown only
            // for positive damage.
            if (!mm.roundEndProcess)
            {
                foreach (SkillEffect effs in mm.bc.attSkill.effect)
                {
                    alis.Add(effs.id);
                }
                if (damage > 0)
                {
                    AllPurposePanel(alis);
                }
            }

            float shift = (M <= 2) ? 0f : 0.5f;

            //ミス、終了時については表示なし
            if (damage == 0) //回避の場合
            {
                if (!pCon.counter)
                {
                    dmPanel = Instantiate(mobCon.billboards[4] as GameObject);
                    // c stacks plates of the same unit downward: with M = 4 and c = 1 the plate
                    // sits at vec.y + 0.5 - 0.75 = vec.y - 0.25. The x offset of 5000 is shared by
                    // the panels this class places.
                    dmPanel.transform.position = new Vector3(vec.x + 5000f, vec.y + shift - 0.75f * c, vec.z);
                    dmPanel.GetComponent<PanelBillboard>().SetMiss();
                }
            }
            else
            {
                //撃破カウント表示
                if (kill > 0)
                {
                    // The kill count plate sits 0.5 below the unit regardless of c.
                    klPanel = Instantiate(mobCon.billboards[4] as GameObject);
                    klPanel.transform.position = new Vector3(vec.x + 5000f, vec.y + shift - 0.5f, vec.z);
                    klPanel.GetComponent<PanelBillboard>().SetKiller(kill);
                    klPanel.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                    iTween.MoveFrom(klPanel, iTween.Hash("y", 0.5f, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
                    iTween.ScaleFrom(klPanel, iTween.Hash("x", 0f, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
                }

                //◆ダメージ表示
                //クリティカル・レジスト・ブロック表示(カウンター時は非存在)
                if (!pCon.counter)
                {
                    // Critical, resist and block plates share the damage number's position; only
                    // their tween delays differ, 0.25 seconds apart in slot order.
                    if (damage > 0)
                    {
                        if (cr)                 //クリティカルは高め
                        {
                            plate[0] = Instantiate(mobCon.billboards[4] as GameObject);
                            plate[0].transform.position = new Vector3(vec.x + 5000f, vec.y + shift - 0.75f * c, vec.z);
                            plate[0].GetComponent<PanelBillboard>().SetCritical();
                        }
                        if (re)                 //レジストがあれば高め
                        {
                            plate[1] = Instantiate(mobCon.billboards[4] as GameObject);
                            plate[1].transform.position = new Vector3(vec.x + 5000f, vec.y + shift - 0.75f * c, vec.z);
                            plate[1].GetComponent<PanelBillboard>().SetResist();
                        }
                        if (bl)
                        {
                            // Block is the only plate that plays a sound.
                            sounds.PlaySound(string.Empty, "se/SE0039_armupgrade1", 0f); //ダメージSE
                            plate[2] = Instantiate(mobCon.billboards[4] as GameObject);
                            plate[2].transform.position = new Vector3(vec.x + 5000f, vec.y + shift - 0.75f * c, vec.z);
                            plate[2].GetComponent<PanelBillboard>().SetBlock();
                        }
                        if (cr || re || bl)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                if(plate[i] != null)
                                {
                                    iTween.MoveFrom(plate[i], iTween.Hash("y", 1f, "time", 0.5f, "delay", i * 0.25f, "easeType", iTween.EaseType.easeOutBounce));
                                    iTween.ScaleFrom(plate[i], iTween.Hash("x", 0f, "time", 0.5f, "delay", i * 0.25f, "easeType", iTween.EaseType.easeOutBounce));
                                }
                            }
                        }
                    }
                }
                
                //暗闇表示
                if (sw)
                {
                    // sw picks between two billboard pairs: with sw, index 1 for negative damage
                    // and 0 otherwise; without sw, index 2 for zero or more and 3 for negative.
                    // The value shown is the magnitude, so -300 displays 300.
                    dmPanel = Instantiate(mobCon.billboards[damage < 0 ? 1 : 0] as GameObject);
                }
                else
                {
                    dmPanel = Instantiate(mobCon.billboards[damage >= 0 ? 2 : 3] as GameObject);
                }
                dmPanel.transform.position = new Vector3(vec.x + 5000f, vec.y + shift - 0.75f * c, vec.z);
                dmPanel.GetComponent<DamageBillboard>().SetValue((damage >= 0) ? damage : -damage);
                dmPanel.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
            }

            //一斉強攻撃ボーナス時の演出
            if (mm.bc.assChain.flg && damage > 0)
            {
                onAssaultChainBonus();
            }
            if (dmPanel != null)
            {
                // Shrinks large numbers: 150000 uses 0.55; 1500000 uses 0.45 when M is below 3 and
                // stays at 0.55 otherwise.
                if (damage > 99999)
                {
                    dmPanel.transform.localScale = new Vector3(0.55f, 0.55f, 1f);
                }
                if (damage > 999999 && M < 3)
                {
                    dmPanel.transform.localScale = new Vector3(0.45f, 0.45f, 1f);
                }
                iTween.MoveFrom(dmPanel, iTween.Hash("y", 1f, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
                iTween.ScaleFrom(dmPanel, iTween.Hash("x", 0f, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
            }

            // Any positive spe goes to onExtraEffect, where 1 to 3 are remapped.
            if (spe > 0) //スキル付帯効果
            {
                onExtraEffect(spe);
            }
        }

        //6件目以降のダメージ演出
        public void onAddDamage(int damage, int c)
        {
            // Extra hits are drawn at 0.45 scale, 0.5 to the right, 0.45 lower and at z - 0.1,
            // with no c offset; negative damage picks billboard 1 and anything else 0.
            float shift = (M <= 2) ? 0f : 0.5f;

            adPanel = Instantiate(mobCon.billboards[(damage < 0) ? 1 : 0] as GameObject);
            adPanel.transform.position = new Vector3(vec.x + 5000f + 0.5f, vec.y + shift - 0.45f, vec.z - 0.1f);
            adPanel.GetComponent<DamageBillboard>().SetValue(damage);
            adPanel.transform.localScale = new Vector3(0.45f, 0.45f, 1f);
            iTween.MoveFrom(adPanel, iTween.Hash("y", 1f, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
            iTween.ScaleFrom(adPanel, iTween.Hash("x", 0f, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
        }

        //追加演出
        public void onExtraEffect(int n)
        {
            string sound = string.Empty;

            // Values 1, 2 and 3 are folded onto one particle and sound; any other n is used
            // directly as a particle index with an empty sound name. The particle sits 2 above the
            // transform's current position rather than vec.
            switch (n)
            {
                case 1:
                case 2:
                case 3:
                    n = 57; //デスダメージ
                    sound = "se/SE0094_deaddamage.01";
                    break;
            }

            effect = Instantiate(effCon.particles[n] as GameObject);
            effect.transform.position = new Vector3(this.transform.position.x + 5000f, this.transform.position.y + 2, this.transform.position.z);
            sounds.PlaySound(string.Empty, sound, 0f); //スペシャルエフェクト
        }

        //一斉強攻撃ボーナス時の演出
        public void onAssaultChainBonus()
        {
            // Shows the chain plate with the bonus cast to int, dropping any fraction.
            mm.SetChainPlate((int)mm.bc.assChain.bonus);
            mm.chainImage.enabled = true;
        }

        //ダメージ計算
        public void damageCulc(int hpDm, int adDm, int mpDm, int spe, Buff buffs)
        {
            // Max-damage tracking gets hpDm + adDm before spe is applied, so the recorded figure
            // ignores the spe == 3 override.
            int dm = hpDm + adDm;

            //最大ダメージ測定
            if (mm.bc.cmdInputNow != null)
            {
                mm.resultData.SetMaxDamag(dm, mm.pl.member[mm.bc.cmdInputNow.attackNo]);
            }

            // With spe 3 the amount becomes the unit's current HP: 420 HP now gives dm 420
            // whatever was dealt.
            if (spe == 3)
            {
                dm = mobCon.monsterParty.member[G].monsterData[M].status.hp.now;
            }

            //実ダメージ計算
            mobCon.monsterParty.member[G].monsterData[M].status.hp.now = mm.CalcHP(mobCon.monsterParty.member[G].monsterData[M].status.hp.now, mobCon.monsterParty.member[G].monsterData[M].status.hp.max, dm);
            mobCon.monsterParty.member[G].monsterData[M].status.mp.now = mm.CalcHP(mobCon.monsterParty.member[G].monsterData[M].status.mp.now, mobCon.monsterParty.member[G].monsterData[M].status.mp.max, mpDm);

            // Any non-zero HP change lifts DE001, except when onBuffs set the DE001 marker for
            // this exchange.
            if (mobCon.monsterParty.member[G].monsterData[M].debuff.FindBuff("DE001") && dm != 0 && !DE001)//麻痺解除(ダメージを受けたとき）
            {
                mobCon.monsterParty.member[G].monsterData[M].debuff.DelBuff("DE001");
            }
        }

        public void deadInitDots()
        {
            BuffData enFire; //攻勢発火（スキル威力ダウン）
            // Only a BU018 whose power exceeds 100 triggers the cleanup; a power of 100 or less
            // leaves other monsters' BU018 entries alone.
            if ((enFire = mobCon.monsterParty.member[G].monsterData[M].buff.data.Find(a => a.id == "BU018")) != null)
            {
                BuffData chDot = enFire;//仮保持
                //攻勢発火のデータがあり、スペークを継続している場合に発動
                if (chDot != null && chDot.power > 100)
                {
                    // Scans every slot of a 3 x 5 party and removes BU018 from each monster whose
                    // CheckBuff value equals G * 5 + M, the packing onBuffs writes; for G 1 and M
                    // 2 that is 7. Null slots are skipped.
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            MonsterDataSet maSe = mobCon.monsterParty.GetMonster(i, j);
                            if (maSe != null && maSe.buff.CheckBuff("BU018") == (G * 5) + M)
                            {
                                //現在のパーティに同じデータがありBU18を付与しているものを探し出して解除
                                maSe.buff.DelBuff("BU018");
                            }
                        }
                    }
                }
            }
            // After the cleanup, exactly 0 HP sets deathCheck[M] false and starts OnDead;
            // otherwise the unit is marked true.
            if (mobCon.monsterParty.member[G].monsterData[M].status.hp.now == 0)
            {
                this.transform.parent.gameObject.GetComponent<GroupSelecter>().deathCheck[M] = false; //専門
                mobCon.deadlyFlag = true; //追加
                StartCoroutine(OnDead());
            }
            else
            {
                this.transform.parent.gameObject.GetComponent<GroupSelecter>().deathCheck[M] = true; //専門
            }
        }
        
        public void deadInit()
        {
            // Re-arms Update's death check for the next attack.
            diagnosis = false;
            if (mobCon.monsterParty.member[G].monsterData[M].status.hp.now == 0)
            {
                // Immediate death covers counters, skills with display 0, and display-1 single-hit
                // skills; these are the cases Update's check excludes.
                if (mobCon.counter || mm.bc.attSkill.display == 0 || (mm.bc.attSkill.display == 1 && mm.bc.attSkill.hit == 1))
                {
                    DW.GS_text[G] = "　⇒即時死亡...." + "<"  + " .deathCheck=" + this.transform.parent.gameObject.GetComponent<GroupSelecter>().deathCheck[M] + ">\n";
                    mobCon.deadlyFlag = true;
                    StartCoroutine(OnDead());
                }
                else
                {
                    //死亡数の計算は危険だが.deathCheckが真なら除外。それを回避するのは画像の切り抜き
                    //死亡画像貼り付けするまでは衝突判定については.Existenceで判定する
                    //死亡演出は発生する
                    if (collectFlagsNumber == -1)
                    {
                        // Claims a collectFlags slot only once; a unit hit again while already
                        // dying keeps its first slot, which Clear later writes false.
                        mobCon.collectFlags.Add(true);
                        collectFlagsNumber = mobCon.collectFlags.Count - 1;
                        DW.GS_text[G] = "[" + G.ToString() + "組" + M.ToString() + "番]集積死亡...." +  "　死亡処理番号=" + collectFlagsNumber + "\n";
                    }
                    else
                    {
                        //再演出
                        /*死亡テキスト再演出
                        死にながらダメージを受けて死亡演出が再発生したとき
                        ここで.deathCheckNo = falseにしちゃいけない。現ユニットはまだ生存しているので
                        他の自ユニットが死亡し、反応して存命ユニットが死亡処理いったとき
                        様々なカウントJavascript的な死亡数の増やされ方が発生し、mobcontrollerのcomboateskillautoで、決められた対象がおらず、booooooon
                        mainmenuで止まる。対象が一個減って待機になるので死んでほしい。（演出はされるようにしたい）処理番号gsはリセットしちゃいけない。
                        */
                        DW.GS_text[G] = "[" + G.ToString() + "組" + M.ToString() + "番]オーバーキル状態　死亡処理番号=" + collectFlagsNumber + "\n";
                    }
                }
            }
            else
            {
                // A surviving unit is marked true in deathCheck[M].
                this.transform.parent.gameObject.GetComponent<GroupSelecter>().deathCheck[M] = true; //専門
                DW.GS_text[G] = "死亡処理：(存命中[" + G.ToString() + "組" + M.ToString()  + "番]).deathCheck[" + M + "]=" + this.transform.parent.gameObject.GetComponent<GroupSelecter>().deathCheck[M] + "\n";
            }
        }

        //死亡時のメソッド
        public IEnumerator OnDead()
        {
            //限界突破演出の終了
            endLimitBreak();
            // endLimitBreak has already run, so its tweenStop saw the earlier moved value; setting
            // onDead before it would make that call run Clear before the animation. deathMobs
            // grows once per OnDead start.
            mm.resultData.deathMobs++;//モンスターの死亡数増加

            //被死亡演出表示
            moved = "onDead";
            gameObject.GetComponent<Renderer>().material = grayScale;
            iTween.Stop(gameObject);

            // The dead particle needs both wait above effectSkipTime and effectLevel below 2; the
            // shake, fade and squash need only the effectLevel test.
            if (mm.wait > mm.effectSkipTime)
            {
                if (mm.effectLevel < 2)
                {
                    particle = Instantiate(DeadParticle);
                    particle.transform.position = new Vector3(vec.x, vec.y, vec.z - 0.1f);
                }
            }
            if (mm.effectLevel < 2)
            {
                iTween.ShakePosition(gameObject, iTween.Hash("x", 0.05f, "y", 0.05f, "time", 1f * mm.waitTimePar(), "easeType", iTween.EaseType.easeOutExpo));
                iTween.ColorTo(gameObject, iTween.Hash("color", new Color(1f, 1, 1f, 0), "time", 1f * mm.waitTimePar(), "delay", 1f * mm.waitTimePar()));
                iTween.ScaleTo(gameObject, iTween.Hash("x", 0f, "y", 1.5f, "time", 1f * mm.waitTimePar(), "easeType", iTween.EaseType.easeInBounce));
            }
            // Outside a counter, tweenStop runs after 1 second scaled by waitTimePar; in a counter
            // it runs at once. Either way moved is onDead, so tweenStop calls Clear.
            if (!mobCon.counter)
            {
                DW.GS_text[G] = "死亡処理コルーチン開始[" + G + "組" + M + "番] 待機時間：" + 1f * mm.waitTimePar() + " deadlyCoroutine=" + deadlyCoroutine + "\n";
                yield return new WaitForSeconds(1f * mm.waitTimePar());
                tweenStop(particle);
            }
            else
            {
                tweenStop(particle);
            }
            // Yields frame by frame while isDead is true, which tweenStop sets only for the span
            // of its own call.
            while (isDead)
            {
                yield return null;
            }
            // act is the attacker from the current command, or its target during a counter; it
            // stays -1 when there is no command and no counter.
            int act = -1; //死亡を与えた味方グループ番号
            if (mm.bc.cmdInputNow != null) { act = mm.pl.member[mm.bc.cmdInputNow.attackNo]; }
            if (mobCon.counter) { act = mm.pl.member[mm.bc.cmdInputNow.targetNo]; } //反撃時は対象
            mm.subjugationAdd(act, this.G, this.M);//討伐数加算処理

            //狩猟記録追加
            if (mobCon.monsterParty.member[G].monsterData[M].debuff.FindBuff("DE023"))
            {
                // Only units carrying DE023 get a hunting log entry, holding the id and the DE023
                // value from CheckBuff.
                mm.huntingLog.Add(new KilledLog(mobCon.monsterParty.member[G].monsterData[M].id, mobCon.monsterParty.member[G].monsterData[M].debuff.CheckBuff("DE023")));
            }

            sounds.PlaySound(string.Empty, "se/SE0003_explosion_minimum", 0f); //撃破SE

            // Flags group G for its move step after all per-unit death work is done.
            mobCon.moveGroup[G] = true; //グループ座標移動演出（死亡）開始
        }

        //移動攻撃
        public void onMoveAttack()
        {
            iTween.Stop(gameObject);
            // The six-point path hops left, right and up around vec and ends on vec, so the unit
            // returns to its resting spot; completion calls onAttack2.
            Vector3[] path = {
            new Vector3(vec.x - 0.125f, vec.y + 0.25f, vec.z),
            new Vector3(vec.x - 0.25f, vec.y, vec.z),
            new Vector3(vec.x, vec.y + 0.25f, vec.z),
            new Vector3(vec.x + 0.25f, vec.y, vec.z),
            new Vector3(vec.x, vec.y + 0.25f, vec.z),
            new Vector3(vec.x, vec.y, vec.z),
            };
            //手前に移動しつつランダムに移動し、戻る
            iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", 0.1f * mm.waitTimePar(), "oncomplete", "onAttack2", "oncompletetarget", gameObject, "easeType", iTween.EaseType.easeOutSine));
        }

        //光攻撃
        public void onFlashAttack()
        {
            iTween.Stop(gameObject);
            // Flash and spell motions differ only in shake axis, timing and colour; both end in
            // onAttack2, which also resets the looping colour tween.
            iTween.ShakePosition(gameObject, iTween.Hash("x", 0.25f, "time", 0.15f * mm.waitTimePar(), "oncomplete", "onAttack2", "oncompletetarget", gameObject));
            iTween.ColorTo(gameObject, iTween.Hash("color", new Color(1f, 1f, 0f), "time", 0.02f, "looptype", iTween.LoopType.loop));
        }

        //魔法攻撃
        public void onSpell()
        {
            iTween.Stop(gameObject);
            iTween.ShakePosition(gameObject, iTween.Hash("y", 0.025f, "time", 0.25f * mm.waitTimePar(), "oncomplete", "onAttack2", "oncompletetarget", gameObject));
            iTween.ColorTo(gameObject, iTween.Hash("color", new Color(1f, 0.5f, 1f), "time", 0.15f, "looptype", iTween.LoopType.loop));
        }

        //出現
        public void onSpawn()
        {
            // moved = onSpawn makes the later tweenStop clear spawnFlag, start idling and set
            // existence true. Result totals count each spawn and add its max HP.
            moved = "onSpawn";
            mm.resultData.spawnMobs++;//モンスターの出現歴のカウント
            mm.resultData.maxHPMobs += mobCon.monsterParty.member[G].monsterData[M].status.hp.max;//合計モンスターHP計算　
            //被出現ダメージ演出表示
            iTween.Stop(gameObject);
            // The spawn particle needs wait above effectSkipTime and effectLevel 0; otherwise
            // particles[0] is used in its place.
            if (mm.wait > mm.effectSkipTime && mm.effectLevel == 0)
            {
                particle = Instantiate(SpawnParticle);
                particle.transform.position = vec;
            }
            else
            {
                particle = Instantiate(effCon.particles[0] as GameObject);
            }
            if (mm.effectLevel == 0)
            {
                // At effectLevel 0 the unit grows in from zero width and double height after a
                // half-second delay, both scaled by waitTimePar, and completion runs tweenStop
                // with the particle. At any other level tweenStop runs at once, so existence is
                // set immediately.
                iTween.ScaleFrom(gameObject, iTween.Hash("x", 0f, "y", 2f, "time", 1f * mm.waitTimePar(), "delay", 0.5f * mm.waitTimePar(), "easeType", iTween.EaseType.easeOutExpo, "oncomplete", "tweenStop", "oncompleteparams", particle, "oncompletetarget", gameObject));
            }
            else
            {
                tweenStop();
            }
            // The sound plays only when spawnSound is false.
            if (!mobCon.spawnSound)
            {
                sounds.PlaySound(string.Empty, "se/SE0002_whitenoisedown2", 0f); //スペシャルエフェクト
            }
            // Marks the new unit as not dead in the parent GroupSelecter.
            this.transform.parent.gameObject.GetComponent<GroupSelecter>().deathCheck[M] = false; //これ（複数出現時の独立分け）
        }

        //移動演出
        public void move(Vector3 pos)
        {
            // The particle is made only when wait exceeds effectSkipTime; the unit then slides
            // from pos to its current position, and tweenStop on completion restarts idle when
            // moved is unset.
            if (mm.wait > mm.effectSkipTime)
            {
                particle = Instantiate(effCon.particles[0] as GameObject);
                particle.transform.position = new Vector3(vec.x + 5000f, vec.y + 1.5f, vec.z - 0.5f);
            }
            iTween.MoveFrom(gameObject, iTween.Hash("position", pos, "time", 0.25f * mm.waitTimePar(), "easeType", iTween.EaseType.easeInExpo, "oncomplete", "tweenStop", "oncompleteparams", particle, "oncompletetarget", gameObject));
        }

        //モンスター増加時の処理
        public void onAddMobs(int id = -1)
        {
            // The default -1 means reuse group G's own monster id; if that id is also -1 nothing
            // is added.
            if (id == -1)
            {
                if (mobCon.monsterParty.member[G].id == -1)
                {
                    return;
                }
                id = mobCon.monsterParty.member[G].id;
            }
            // AddMonster's result goes to addMonsterGroup, then renewal is called with the party,
            // this unit's M and true.
            mobCon.addMonsterGroup = mobCon.monsterParty.AddMonster(id, 1, mobCon.MonsterData);
            mobCon.renewal(mobCon.monsterParty, M, true);
        }

        //範囲攻撃
        private void onAttack2()
        {
            // With effectLevel above 0 the unit snaps back to vec with a white tint and motionEnd
            // is set at once.
            if(mm.effectLevel > 0)
            {
                iTween.Stop(gameObject);
                transform.position = vec;
                transform.GetComponent<Renderer>().material.color = new Color(1, 1, 1);
                mobCon.motionEnd = true;
            }
            else
            {
                iTween.Stop(gameObject);
                transform.position = vec;
                transform.GetComponent<Renderer>().material.color = new Color(1, 1, 1);

                // Otherwise three copies of the MCL object take this sprite one sorting step
                // higher, then grow and fade with staggered starts: copy 2 fades over 0.3 seconds
                // after a 0.2-second delay, both scaled by waitTimePar, while the scale tween's
                // time and delay are not scaled. Each fade's completion calls objDel on its own
                // copy, so onIdle runs and motionEnd is set once per copy.
                GameObject[] gs = new GameObject[3];
                GameObject obj = GameObject.Find("MobController/MCL");
                for (int i = 0; i < gs.Length; i++)
                {
                    gs[i] = Instantiate(obj);
                    gs[i].GetComponent<SpriteRenderer>().sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
                    gs[i].GetComponent<SpriteRenderer>().sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder + 1;
                    gs[i].GetComponent<SpriteRenderer>().enabled = true;
                    gs[i].GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.8f);
                    gs[i].transform.position = vec;
                    iTween.ScaleTo(gs[i], iTween.Hash("x", 1.5, "y", 1.5, "time", 0.2f + (0.05f * i) , "delay", 0.1 * i));
                    iTween.FadeTo(gs[i], iTween.Hash(
                        "a", 0f, "time", (0.2f + (0.05f * i)) * mm.waitTimePar(), "delay", 0.1 * i * mm.waitTimePar(), "easeType", iTween.EaseType.easeOutExpo,
                        "oncomplete", "objDel", "oncompleteparams", gs[i], "oncompletetarget", gameObject));
                }
            }
        }

        //オブジェクト削除と待機
        private void objDel(GameObject obj)
        {
            // Invoked through iTween's oncomplete message by name, which is why a private method
            // can serve as the target.
            iTween.Stop(obj);
            Destroy(obj);
            onIdle();
            mobCon.motionEnd = true;
        }

        //限界突破攻撃だけのなごり
        public void tweenStop2()
        {
            // Same reset as tweenStop, minus the moved dispatch, the isDead flag, the material
            // restore and particle cleanup.
            iTween.Stop(gameObject);
            transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f);
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.position = vec;
            limitBreak = false;
        }

        //個別ユニット停止
        private void tweenStop(GameObject obj = null)
        {
            // isDead is true only while this call runs; OnDead polls it.
            isDead = true;
            DW.GS_text[G] = "<color=red>個別ユニット停止処理</color>：[" + G + "組" + M + "番] 削除オブジェクト：" + obj + " / moved=" + moved + "\n";
            iTween.Stop(gameObject);
            GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
            transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f);
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.position = vec;
            limitBreak = false;

            //moved = onDamageとその他（移動・集積追加死亡）・即時死亡・対象なし攻撃
            string move = moved;
            int action;
            if (move != null && event2action.TryGetValue(move, out action))
            {
                if (action == 0) //死亡なら
                {
                    Clear(); //存命フラグがfalseになり除外されていく
                }
                else if (action == 1)
                {
                    mobCon.spawnFlag = false; //出現フラグを解除
                    onIdle(); //待機モーション開始（tween消されたので）
                    existence = true;
                }
            }
            else
            {
                onIdle(); //待機モーション開始（tween消されたので）
            }
            moved = null;

            // Restores the normal material after the grayscale set by OnDead; for a dead unit
            // Clear has already hidden the renderer.
            GetComponent<Renderer>().material = mobSprite; //マテリアルを戻す

            // Destroys the particle passed through oncompleteparams or the delayed calls, if one
            // was given.
            if (obj != null)
            {
                Destroy(obj);
            }
            isDead = false;
        }

        public void Clear()
        {
            // Records G and M in annihilation slots 1 and 2 for MobController.
            mobCon.annihilation[1] = G;
            mobCon.annihilation[2] = M;
            GetComponent<SpriteRenderer>().enabled = false;
            //死亡ログをFALSEにする
            if (mobCon.collectFlags.Count > 0) //非専門用
            {
                if (collectFlagsNumber != -1)
                {
                    mobCon.collectFlags[collectFlagsNumber] = false;
                }
                collectFlagsNumber = -1;
            }
            // Both GroupSelecter flags for M go true once the death finishes.
            this.transform.parent.gameObject.GetComponent<GroupSelecter>().deathFlags[M] = true; //専門
            this.transform.parent.gameObject.GetComponent<GroupSelecter>().deathCheck[M] = true; //専門
            DW.GS_text[G] = "[" + G.ToString() + "組" + M.ToString()  +"番] 死亡演出終了 …処理番号[" + collectFlagsNumber + "] \n";

            // Group ids 423 and 424 also set a flag in the gameDatas user data.
            if (mobCon.monsterParty.member[G].id == 423 || mobCon.monsterParty.member[G].id == 424)//おまけ
            {
                gameDatas.Instance.userData.GameData.avgFlags[42] = 1;
            }
        }

        /// <summary>
        /// Waits waitTime, then runs action; unitShaker uses it to delay tweenStop.
        /// </summary>
        private IEnumerator DelayMethod(float waitTime, System.Action action)
        {
            yield return new WaitForSeconds(waitTime);
            action();
        }

        /// <summary>
        /// Runs action first, then waits; the wait only delays the coroutine's end.
        /// </summary>
        private IEnumerator WaitMethod(float waitTime, System.Action action)
        {
            action();
            yield return new WaitForSeconds(waitTime);
        }
    }
}
