/*
 * Drives an on-screen battle test panel. Its buttons build damage lists from the toggle settings,
 * hand them to the player or monster controller, set the attack skill's display fields and start
 * the damage sequence; it also composes a text readout of battle state. Start looks up the
 * controllers and the three group selectors by scene object name, so every handler depends on
 * Start having run. Each test handler sets mm.test, builds the attacking side's list through
 * GetDamageListMobs and a filler list for the other side through GetDamageListDmy, then calls
 * onDamage and hides the canvas. Update brings the canvas back after a left click or after 30
 * seconds hidden, and restores the panels it covers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using UnityEngine.SceneManagement;

namespace BattleSystem
{
public class DebugWindow :MonoBehaviour
{
    public GameObject charaCutin;
    public Text             debugText;
    private float              timer;
    /// <summary>
    /// Within this class, timer and paused are written only by start, reset and stop; paused begins
    /// as true.
    /// </summary>
    private bool               paused = true; //タイマは停止してる
    private bool               debugTxt = true; // デバッグウィンドウを表示
    /// <summary>
    /// Seconds the canvas has been disabled; Update re-enables it once this passes 30.
    /// </summary>
    private float              hideTimer;
    public List<string>     generic;
    /// <summary>
    /// Filled with six empty CommandInput objects in Start.
    /// </summary>
    public List<CommandInput> IP;
    public PlayerController pl;
    public MobController    mc;
    /// <summary>
    /// mm is the hub for battle state used here: createDamageList, attackNumber, test, bc.attSkill
    /// and the readout text target.
    /// </summary>
    public mainmenu         mm;
    public EffectController ec;
    charaCutinMini2         ccm2;
    MobSkillWindow          msw;
    public GameObject     debugTextWindow; // デバッグウィンドウを表示
    public GameObject     comboBox;
    public List<MobHpBars> mobGauge;
    public Toggle         HPHeal;
    public Toggle         MPHeal;
    public Toggle         HPDama;
    public Toggle         MPDama;
    public Toggle         crit;
    public Toggle         miss;
    public Toggle         resi;
    public Toggle         bloc;
    public List<GameObject> GpSel;
    /// <summary>
    /// Buff and debuff selectors. A SelectedIndex above zero sets the 0x04 effect bit in
    /// GetDamageListMobs.
    /// </summary>
    private Talmevia.uGUI.ComboBox buffs;
    private Talmevia.uGUI.ComboBox debuffs;
    /// <summary>
    /// Shown in the header of the experience readout; Start resets it to false.
    /// </summary>
    public bool            viewResult;
    /// <summary>
    /// Three slots each, one per group. debagTexts appends all of GS_text and then each GS_Check
    /// and GS_Diagnosis pair.
    /// </summary>
    public List<string>    GS_text       = new List<string> {
        null,
        null,
        null
    };
    public List<string>    GS_Check      = new List<string> {
        null,
        null,
        null
    };
    public List<string>    GS_Diagnosis  = new List<string> {
        null,
        null,
        null
    };
    /// <summary>
    /// Characters listed by the experience readout.
    /// </summary>
    public List<CharaDataSet>    CH;
    /// <summary>
    /// Selectors for groups G0 to G2, filled in Start. The readout indexes all three, so every slot
    /// must be set.
    /// </summary>
    List<GroupSelecter>    Gs            = new List<GroupSelecter> {
        null,
        null,
        null
    };

    void Start() {
        this.generic = new List<string>();
        this.IP = new List<CommandInput>();
        for (int i = 0; i < 0x06; i++)
        {
            this.IP.Add(new CommandInput());
        }
        // GameObject.Find returns null when no active object has that exact name, so each lookup
        // requires the named object to be present and active in the scene.
        this.pl = GameObject.Find("PlayerController").GetComponent<PlayerController>();
        this.mc = GameObject.Find("MobController").GetComponent<MobController>();
        this.mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
        this.ec = GameObject.Find("EffectController").GetComponent<EffectController>();
        // The mini cut-in and the mob skill window are two components on the same commandFace
        // object.
        this.ccm2 = GameObject.Find("commandFace").GetComponent<charaCutinMini2>();
        this.msw = GameObject.Find("commandFace").GetComponent<MobSkillWindow>();

        this.Gs[0] = GameObject.Find("G0").GetComponent<GroupSelecter>();
        this.Gs[1] = GameObject.Find("G1").GetComponent<GroupSelecter>();
        this.Gs[2] = GameObject.Find("G2").GetComponent<GroupSelecter>();

        //--- ダメージリスト表示設定用
        if (!this.mm.createListBox) this.comboBox.SetActive(false);
        this.viewResult = false;

    }

    //---戦闘用ダメージリストを作成
    public void GetDamageListMobs(int s, int r, int d, int x=-1) {
        // rslt is a bit set of effects: 0x01 HP, 0x02 MP, 0x04 buff or debuff, 0x08 critical, 0x10
        // miss, 0x20 resist, 0x40 block.
        int rslt = 0;
        // dmgN gives the direction: 1 is damage, 0 is heal and -1 is miss. It defaults to damage.
        int dmgN = 1;
        bool cri = false;
        bool res = false;
        bool blk = false;
        //--- 通常
        if (x == -1) {
            //--- HP
            if (this.HPDama.isOn) {
                // Damage is checked before heal, so with both HP toggles on, the HP part counts as
                // damage.
                rslt |= 0x01;
                dmgN = 1;
            } else if (this.HPHeal.isOn) {
                rslt |= 0x01;
                dmgN = 0;
            }
            //--- MP
            if (this.MPDama.isOn) {
                // The MP toggles overwrite the dmgN set by HP, so one direction applies to the
                // whole list. HPHeal with MPDama gives rslt 0x03 and dmgN 1.
                rslt |= 0x02;
                dmgN = 1;
            } else if (this.MPHeal.isOn) {
                rslt |= 0x02;
                dmgN = 0;
            }
            //--- 付加効果
            if (buffs.SelectedIndex > 0) {
                rslt |= 0x04;
            } else if (debuffs.SelectedIndex > 0) {
                rslt |= 0x04;
            }
            //--- 各種
            if (this.crit.isOn) {
                rslt |= 0x08;
                cri = true;
            }
            if (this.miss.isOn) {
                // Miss overrides any earlier direction. HPDama with miss gives rslt 0x11 and dmgN
                // -1.
                rslt |= 0x10;
                dmgN = -1;
            }
            if (this.resi.isOn) {
                rslt |= 0x20;
                res = true;
            }
            if (this.bloc.isOn) {
                rslt |= 0x40;
                blk = true;
            }
        } else if (x == 0x00 || x == 0x01) { //---回復/ダメージ強制
            // Forced mode ignores every toggle: x 0 gives an HP heal and x 1 an HP damage, both
            // with rslt 0x01. Any x other than -1, 0 or 1 leaves rslt 0 and dmgN 1.
            rslt |= 0x01;
            dmgN = x;
        }
        // Side 1 writes the monster controller's damageList2 and any other side writes the
        // player's damageList. The current mm.attackNumber is passed through as the attack count.
        if (s == 1) {
            this.mc.damageList2 = this.mm.createDamageList(s, this.mm.attackNumber, r, d, dmgN, rslt, cri, res, blk, false);
        } else {
            this.pl.damageList = this.mm.createDamageList(s, this.mm.attackNumber, r, d, dmgN, rslt, cri, res, blk, false);
        }
        this.mm.lastAttack = false;
    }

    //---戦闘用ダメージリストを作成
    public void GetDamageListDmy(int s) {
        // Builds a list with no effect flags and the final argument true, so the side that is not
        // attacking still holds a freshly built list after each test.
        if (s == 1) {
            this.mc.damageList2 = this.mm.createDamageList(s, this.mm.attackNumber, 0, 0, 0, 0x00, false, false, false, true);
        } else {
            this.pl.damageList = this.mm.createDamageList(s, this.mm.attackNumber, 0, 0, 0, 0x00, false, false, false, true);
        }
    }

	//--- 敵側の連携
	public void enemyDamageCombo() {
		// Every test handler follows the same order: mark test mode, pick targets, build the
		// attacker's list, fill the other side with GetDamageListDmy, set the attSkill fields,
		// start onDamage, then hide the panel.
		this.mm.test = true; //--- テストの場合はブーストの効果は無視する。
        this.mc.setTargetMember(this.mc.selectedGroup);
        this.mm.statusPanels.showView();
        // r 1 and d 1 go with displayTarget 0, scope 1 and display 1, the only handler that sets
        // display to 1.
        GetDamageListMobs(1, 1, 1);
        GetDamageListDmy(0);
        this.mm.bc.attSkill.displayTarget = 0;
		this.mm.bc.attSkill.scope = 1;
		this.mm.bc.attSkill.display = 1;
		this.mm.bc.attSkill.hit = this.mm.attackNumber;
        this.mc.onDamage();
        this.GetComponent<Canvas>().enabled = false;
    }

    //--- 敵側の単体攻撃
    public void enemyDamageOne() {
        this.mm.test = true; //--- テストの場合はブーストの効果は無視する。
        this.mc.setTargetMember(this.mc.selectedGroup);
        this.mm.statusPanels.showView();
        // Single target: r 0 and d 0, with scope 0.
        GetDamageListMobs(1, 0, 0);
        GetDamageListDmy(0);
        this.mm.bc.attSkill.displayTarget = 0;
        this.mm.bc.attSkill.scope = 0;
        this.mm.bc.attSkill.display = 0;
        this.mm.bc.attSkill.hit = this.mm.attackNumber;
        this.mc.onDamage();
        this.GetComponent<Canvas>().enabled = false;
    }

    //--- 敵側の複数攻撃
    public void enemyDamageGroup() {
        this.mm.test = true; //--- テストの場合はブーストの効果は無視する。
        this.mc.setTargetMember(this.mc.selectedGroup);
        this.mm.statusPanels.showView();
        GetDamageListMobs(1, 1, 0);
        GetDamageListDmy(0);
        // The group attack uses displayTarget 1 and scope 1. The Delay variant below differs only
        // in displayTarget 0 and in calling showView after the lists are built.
        this.mm.bc.attSkill.displayTarget = 1;
        this.mm.bc.attSkill.scope = 1;
        this.mm.bc.attSkill.display = 0;
        this.mm.bc.attSkill.hit = this.mm.attackNumber;
        this.mc.onDamage();
        this.GetComponent<Canvas>().enabled = false;
    }

    //--- 敵側の複数攻撃
    public void enemyDamageGroupDelay() {
        this.mm.test = true; //--- テストの場合はブーストの効果は無視する。
        this.mc.setTargetMember(this.mc.selectedGroup);
        GetDamageListMobs(1, 1, 0);
        GetDamageListDmy(0);
        // Here the status panel is shown after both lists exist, the reverse of the order in
        // enemyDamageGroup.
        this.mm.statusPanels.showView();
        this.mm.bc.attSkill.displayTarget = 0;
        this.mm.bc.attSkill.scope = 1;
        this.mm.bc.attSkill.display = 0;
        this.mm.bc.attSkill.hit = this.mm.attackNumber;
        this.mc.onDamage();
        this.GetComponent<Canvas>().enabled = false;
    }

    //--- 敵側の全体攻撃
    public void enemyDamageAll() {
        this.mm.test = true; //--- テストの場合はブーストの効果は無視する。
        // The all-target attack first picks a target group with setTargetGroup, then the members
        // of mc.selectedGroup.
        this.mc.setTargetGroup();
        this.mc.setTargetMember(this.mc.selectedGroup);
        this.mm.statusPanels.showView();
        GetDamageListMobs(1, 2, 0);
        GetDamageListDmy(0);
        this.mm.bc.attSkill.displayTarget = 2;
        this.mm.bc.attSkill.scope = 2;
        this.mm.bc.attSkill.display = 0;
        this.mm.bc.attSkill.hit = this.mm.attackNumber;
        this.mc.onDamage();
        this.GetComponent<Canvas>().enabled = false;
    }

    //--- 敵側の全体攻撃
    public void enemyDamageAllDelay() {
        this.mm.test = true; //--- テストの場合はブーストの効果は無視する。
        this.mc.setTargetGroup();
        this.mc.setTargetMember(this.mc.selectedGroup);
        this.mm.statusPanels.showView();
        GetDamageListMobs(1, 2, 0);
        GetDamageListDmy(0);
        // Differs from enemyDamageAll only in displayTarget 0.
        this.mm.bc.attSkill.displayTarget = 0;
        this.mm.bc.attSkill.scope = 2;
        this.mm.bc.attSkill.display = 0;
        this.mm.bc.attSkill.hit = this.mm.attackNumber;
        this.mc.onDamage();
        this.GetComponent<Canvas>().enabled = false;
    }

    //--- 味方側の単体攻撃
    public void playerDamageOne() {
        // Player-side handlers skip monster target selection, fill the monster side with the
        // filler list, and start pl.onDamage.
        this.mm.test = true; //--- テストの場合はブーストの効果は無視する。
        this.mm.statusPanels.showView();
        GetDamageListMobs(0, 0, 0);
        GetDamageListDmy(1);
        this.mm.bc.attSkill.displayTarget = 0;
        this.mm.bc.attSkill.scope = 0;
        this.mm.bc.attSkill.display = 0;
        this.mm.bc.attSkill.hit = this.mm.attackNumber;
        this.pl.onDamage();
        this.GetComponent<Canvas>().enabled = false;
    }

    //--- 味方側の複数攻撃
    public void playerDamageGroup() {
        this.mm.test = true; //--- テストの場合はブーストの効果は無視する。
        this.mm.statusPanels.showView();
        GetDamageListMobs(0, 1, 0);
        GetDamageListDmy(1);
        this.mm.bc.attSkill.displayTarget = 1;
        this.mm.bc.attSkill.scope = 1;
        this.mm.bc.attSkill.display = 0;
        this.mm.bc.attSkill.hit = this.mm.attackNumber;
        this.pl.onDamage();
        this.GetComponent<Canvas>().enabled = false;
    }

    //--- 味方側の全体攻撃
    public void playerDamageAll() {
        this.mm.test = true; //--- テストの場合はブーストの効果は無視する。
        this.mm.statusPanels.showView();
        GetDamageListMobs(0, 2, 0);
        GetDamageListDmy(1);
        this.mm.bc.attSkill.displayTarget = 2;
        this.mm.bc.attSkill.scope = 2;
        this.mm.bc.attSkill.display = 0;
        this.mm.bc.attSkill.hit = this.mm.attackNumber;
        this.pl.onDamage();
        this.GetComponent<Canvas>().enabled = false;
    }

    //--- 召喚演出
    public void callSummons() {
        this.mm.test = true;
        // Only plays the all-round effect; no damage list is built.
        this.ec.showAllRoundEffect();
        this.GetComponent<Canvas>().enabled = false;
    }

    //--- ブースト回復→モンスター攻撃
    public void PlayerHealEnemyDamage() {
        this.mm.test = true; //--- テストの場合はブーストの効果は無視する。
        this.mc.setTargetMember(this.mc.selectedGroup);
        this.mm.statusPanels.showView();
        // Both sides get real lists here, a forced HP heal for the player side (x 0) and a forced
        // HP damage for the monster side (x 1), so no filler list is needed.
        GetDamageListMobs(0, 0, 0, 0);
        GetDamageListMobs(1, 0, 0, 1);
        this.mm.bc.attSkill.displayTarget = 0;
        this.mm.bc.attSkill.scope = 0;
        this.mm.bc.attSkill.display = 0;
        this.mm.bc.attSkill.hit = this.mm.attackNumber;
        this.mc.onDamage();
        this.GetComponent<Canvas>().enabled = false;
    }

    //--- モンスター回復→ブースト攻撃
    public void EnemyHealPlayerDamage() {
        this.mm.test = true; //--- テストの場合はブーストの効果は無視する。
        this.mc.setTargetMember(this.mc.selectedGroup);
        this.mm.statusPanels.showView();
        // Mirror of PlayerHealEnemyDamage: the monster side heals, the player side takes damage,
        // and the player controller starts the sequence.
        GetDamageListMobs(1, 0, 0, 0);
        GetDamageListMobs(0, 0, 0, 1);
        this.mm.bc.attSkill.displayTarget = 0;
        this.mm.bc.attSkill.scope = 0;
        this.mm.bc.attSkill.display = 0;
        this.mm.bc.attSkill.hit = this.mm.attackNumber;
        this.pl.onDamage();
        this.GetComponent<Canvas>().enabled = false;
    }

    /**************************************************
     * 終了
     * 
     */
    public void exit() {
        //--- データ引き継ぎ用のオブジェクト「battleDatas」が見つかったら
        if (GameObject.Find("battleDatas") != null) {
            Destroy(GameObject.Find("battleDatas").gameObject);   // battleDatasを削除
        }
        // Application.LoadLevel loads by scene name, so testMenu must be among the scenes in the
        // build.
        Application.LoadLevel("testMenu");
    }

    public void hide() {
        this.GetComponent<Canvas>().enabled = false;
    }

    public void show() {
        this.GetComponent<Canvas>().enabled = true;
    }

    public void start() {
        // reset clears timer and sets the pause, and the pause is then lifted, so start always
        // runs from zero.
        this.reset();
        this.paused = false;
    }

    public void reset() {
        this.timer = 0f;
        this.paused = true;
    }

    public void stop() {
        this.paused = true;
    }

    public void dm(string txt) {
        this.generic.Add(txt);
    }

    void debagTexts() {
        // Builds the whole readout in one StringBuilder using Unity rich-text color and bold tags,
        // and writes it to mm.debugText, not this.debugText.
        StringBuilder       strdebug = new StringBuilder();
        strdebug.Append("keyDown：" + this.mm.keyDown.ToString());
        strdebug.Append("  mm.bc.endDispFlg=" + this.mm.bc.endDispFlg.ToString());
        strdebug.Append("　AutoMode：" + this.mm.autoMode.ToString());
        strdebug.Append("　mm.bc.battleProc：" + this.mm.bc.battleProc.ToString());
        strdebug.Append("　<color=red><b>" + this.mm.TimeMeasurementText1 + "</b></color>");
        strdebug.Append("\n難度Ⅰ：" + gameDatas.Instance.userData.GameData.difficulty.ToString());
        strdebug.Append("　/ 難度Ⅱ：" + gameDatas.Instance.userData.GameData.difficulty2.ToString());
        string      strdebug1 = (!this.pl.counter) ? "<color=white><b>通常</b></color>" : "<color=red><b>カウンター中</b></color>";
        string      strdebug2 = (!this.mc.counter) ? "<color=white><b>通常</b></color>" : "<color=red><b>カウンター中</b></color>";
        // Shows each side's counter state with its current attack count over the number of entries
        // in that side's damage list, so both lists must already exist.
        strdebug.Append("　[自軍反撃：" + strdebug1 + "(att=" + this.mm.attackCount.ToString() + "/" + this.pl.damageList.member.Count.ToString() + ")] [敵軍反撃：" + strdebug2 + "(att=" + this.mm.attackCount2.ToString() + "/" + this.mc.damageList2.member.Count.ToString() + ")]");
        strdebug.Append("\n " + ((!mc.deadlyFlag) ? "deadlyFlag=<color=white>false</color>" : "deadlyFlag=<color=red>True</color>")); //---ゴール確認
        strdebug.Append("   " + ((!mc.collectDeath) ? "collectDeath=<color=white>false</color>" : "collectDeath=<color=red>True</color>"));
        strdebug.Append("   " + ((!mc.renewalNow) ? "renewalNow=<color=white>false</color>" : "mobCon.renewalNow=<color=red>True</color>"));

        strdebug.Append("\n " + ((!Gs[0].groupDead) ? "Gs[0].groupDead=<color=white>" : "Gs[0].groupDead=<color=red>") + Gs[0].groupDead.ToString() + "</color> ");
        strdebug.Append("   " + ((!Gs[1].groupDead) ? "Gs[1].groupDead=<color=white>" : "Gs[1].groupDead=<color=red>") + Gs[1].groupDead.ToString() + "</color> ");
        strdebug.Append("   " + ((!Gs[2].groupDead) ? "Gs[2].groupDead=<color=white>" : "Gs[2].groupDead=<color=red>") + Gs[2].groupDead.ToString() + "</color> ");

        strdebug.Append("\n");
        // deathFlags is indexed with deathCheck's count, so it must be at least as long as
        // deathCheck.
        for (int i = 0; i < Gs[0].deathCheck.Count; ++i) {
            strdebug.Append("Gs[0].deaths[" + (i).ToString() + "]⇨(Ck:" + Gs[0].deathCheck[i] + "/Fg:" + Gs[0].deathFlags[i] + ")");
        }
        strdebug.Append("\n");
        for (int i = 0; i < Gs[1].deathCheck.Count; ++i) {
            strdebug.Append("Gs[1].deaths[" + (i).ToString() + "]⇨(Ck:" + Gs[1].deathCheck[i] + "/Fg:" + Gs[1].deathFlags[i] + ")");
        }
        strdebug.Append("\n");
        for (int i = 0; i < Gs[2].deathCheck.Count; ++i) {
            strdebug.Append("Gs[2].deaths[" + (i).ToString() + "]⇨(Ck:" + Gs[2].deathCheck[i] + "/Fg:" + Gs[2].deathFlags[i] + ")");
        }

        if (this.mm.bc.cmdInputNow != null && this.mm.bc.battleProc >= 40) { /// bc.cmdInputNowはbattleProc >= 40で有効 
            // When GetAttack is 0, ** stands in for the group and attackNo is printed as the
            // member; otherwise attackNo is the group and indexNo[0] the member. The target line
            // follows the same rule with indexNo[1].
            if (this.mm.bc.cmdInputNow.GetAttack() == 0) {
                strdebug.Append("\n攻撃：**組" + this.mm.bc.cmdInputNow.attackNo.ToString() + "番");
            } else {
                strdebug.Append("\n攻撃：" + this.mm.bc.cmdInputNow.attackNo.ToString() + "組" + this.mm.bc.cmdInputNow.indexNo[0].ToString() + "番");
            }
            if (this.mm.bc.cmdInputNow.GetTarget() == 0) {
                strdebug.Append("\n目標：**組" + this.mm.bc.cmdInputNow.targetNo.ToString() + "番");
            } else {
                strdebug.Append("\n目標：" + this.mm.bc.cmdInputNow.targetNo.ToString() + "組" + this.mm.bc.cmdInputNow.indexNo[1].ToString() + "番");
            }
            string j0, j1, j2;
            // Reads the GroupSelecter on the GpSel objects rather than on the Gs list, so GpSel
            // needs at least three entries that carry that component.
            j0 = this.GpSel[0].GetComponent<GroupSelecter>().DeathCheckTrue().ToString();
            j1 = this.GpSel[1].GetComponent<GroupSelecter>().DeathCheckTrue().ToString();
            j2 = this.GpSel[2].GetComponent<GroupSelecter>().DeathCheckTrue().ToString();
            strdebug.Append("\n" +
                            " GP0.DeathCheckTrue(" + j0 + ")" +
                            "   GP1.DeathCheckTrue(" + j1 + ")" +
                            "   GP2.DeathCheckTrue(" + j2 + ")");
            j0 = this.GpSel[0].GetComponent<GroupSelecter>().DeathFlagsTrue().ToString();
            j1 = this.GpSel[1].GetComponent<GroupSelecter>().DeathFlagsTrue().ToString();
            j2 = this.GpSel[2].GetComponent<GroupSelecter>().DeathFlagsTrue().ToString();
            strdebug.Append("\n" +
                            " GP0.DeathFlagsTrue(" + j0 + ")" +
                            "   GP1.DeathFlagsTrue(" + j1 + ")" +
                            "   GP2.DeathFlagsTrue(" + j2 + ")");
            // The turn-order table needs the initiative list and both command lists; if any is
            // null, a single placeholder line is written instead.
            if (this.mm.bc.initiative != null && this.mm.bc.cmdInputplayer != null && this.mm.bc.cmdInputmonster != null) {
                for (int i = 0; i < this.mm.bc.initiative.dat.Count; ++i) {
                    string color   = "<color=white>";
                    string bstart  = "";
                    string bstop   = "";
                    // Any side value other than Player is shown as E.
                    string side = "E";
                    if (this.mm.bc.initiative.dat[i].side == (int)eSide.Player) {
                        side = "P";
                    }
                    if (side == "E") {
                        //---敵軍のみ。名前の色は個別に。
                        switch (this.mm.bc.initiative.dat[i].no) {
                            case 0: color = "<color=cyan>";  break;
                            case 1: color = "<color=yellow>";  break;
                            case 2: color = "<color=#88FF88>";  break;
                            case -1: color = "<color=#888888>"; break;
                        }
                    }
                    CommandInput        cmdRes = null;
                    string name  = string.Empty;
                    int              skill = -1;
                    int             battle = -1;
                    // The row at initiativeCount is the acting one: it gets an arrow, bold text
                    // and the live cmdInputNow, and this replaces the group color.
                    if (this.mm.bc.initiativeCount == i) {
                        color = "<color=#FF8888> ➡";
                        bstart = "<b>";
                        bstop = "</b>";
                        cmdRes = this.mm.bc.cmdInputNow; //---自分を取得
                    } else if (side == "P") {
                        // Other rows fetch their command by cmdIdx only when the index lies inside
                        // that side's command list; otherwise cmdRes stays null.
                        if (this.mm.bc.cmdInputplayer.Count > this.mm.bc.initiative.dat[i].cmdIdx) {
                            cmdRes = this.mm.bc.cmdInputplayer[this.mm.bc.initiative.dat[i].cmdIdx];//--- 味方
                        }
                    } else {
                        if (this.mm.bc.cmdInputmonster.Count > this.mm.bc.initiative.dat[i].cmdIdx) {
                            cmdRes = this.mm.bc.cmdInputmonster[this.mm.bc.initiative.dat[i].cmdIdx];//--- 敵方
                        }
                    }
                    if (cmdRes != null) {
                        // The row prefix is S for a command with a skill, N for a command without
                        // one and C for no command. skill stays -1 and name stays empty unless a
                        // skill is found.
                        battle = cmdRes.pattern;
                        SkillDataSet resFrm = cmdRes.GetSkill();
                        if(resFrm != null){
                            name = resFrm.name;
                            List<int> resChk = new List<int>();
                            if (side == "P") {
                                // GetBattleHPMP must return at least two values: index 0 fills BHP
                                // and index 1 fills BMP.
                                resChk = this.mm.pl.GetBattleHPMP(this.mm.bc.initiative.dat[i].no);
                            } else {
                                resChk = this.mc.monsterParty.GetBattleHPMP(this.mm.bc.initiative.dat[i].no, this.mm.bc.initiative.dat[i].gno);
                            }
                            // Placeholders 9 and 10 are HP and MP even though they appear before
                            // pattern and skill in the text, and {5} prints the initiative value
                            // as Speed.
                            strdebug.Append(string.Format("\nS" + bstart + color + "{0:D2}順　side:{1} No:{2,2}組 GNo:{3,3}番 cmdIdx:{4,2} Speed:{5,3} BHP:{9}/BMP:{10} pattern:{8} skill:{6,4}({7})</color>" + bstop,
                                                          i, side, this.mm.bc.initiative.dat[i].no, this.mm.bc.initiative.dat[i].gno, 
                                                          this.mm.bc.initiative.dat[i].cmdIdx, 
                                                          this.mm.bc.initiative.dat[i].val, 
                                                          resFrm.id, 
                                                          name,
                                                          battle,
                                                          resChk[0],
                                                          resChk[1]));
                        } else {
                            List<int> resChk = new List<int>();
                            if (side == "P") {
                                resChk = this.mm.pl.GetBattleHPMP(this.mm.bc.initiative.dat[i].no);
                            } else {
                                resChk = this.mc.monsterParty.GetBattleHPMP(this.mm.bc.initiative.dat[i].no, this.mm.bc.initiative.dat[i].gno);
                            }
                            strdebug.Append(string.Format("\nN" + bstart + color + "{0:D2}順　side:{1} No:{2,2}組 GNo:{3,3}番 cmdIdx:{4,2} Speed:{5,3} BHP:{9}/BMP:{10} pattern:{8} skill:{6,4}({7})</color>" + bstop,
                                                          i, side, this.mm.bc.initiative.dat[i].no, this.mm.bc.initiative.dat[i].gno,
                                                          this.mm.bc.initiative.dat[i].cmdIdx, 
                                                          this.mm.bc.initiative.dat[i].val,
                                                          skill,
                                                          name,
                                                          battle,
                                                          resChk[0],
                                                          resChk[1]));
                        }
                    } else {
                        List<int> resChk = new List<int>();
                        if (side == "P") {
                            resChk = this.mm.pl.GetBattleHPMP(this.mm.bc.initiative.dat[i].no);
                        } else {
                            resChk = this.mc.monsterParty.GetBattleHPMP(this.mm.bc.initiative.dat[i].no, this.mm.bc.initiative.dat[i].gno);
                        }
                        strdebug.Append(string.Format("\nC" + bstart + color + "{0:D2}順　side:{1} No:{2,2}組 GNo:{3,3}番 cmdIdx:{4,2} Speed:{5,3} BHP:{9}/BMP:{10} pattern:{8} skill:{6,4}({7})</color>" + bstop,
                                                      i, side, this.mm.bc.initiative.dat[i].no, this.mm.bc.initiative.dat[i].gno,
                                                      this.mm.bc.initiative.dat[i].cmdIdx, 
                                                      this.mm.bc.initiative.dat[i].val,
                                                      skill,
                                                      name,
                                                      battle,
                                                      resChk[0],
                                                      resChk[1]));
                    }
                }
            } else {
                strdebug.Append("CommandInput Nothing...");
            }
        }
        strdebug.Append("\n\n");
        // All of GS_text is appended, then exactly three GS_Check and GS_Diagnosis pairs, so both
        // lists need three entries.
        foreach (string tx in this.GS_text) {
            strdebug.Append(tx);
        }
        for(var x=0;x<3;x++){
            strdebug.Append(GS_Check[x] + "　/　" + GS_Diagnosis[x]);
        }
        this.mm.debugText.text = strdebug.ToString();
    }
    void debagTexts2() {
        // The header shows viewResult, then one bold line per CH entry with total experience,
        // level and skill points; the result replaces mm.debugText.
        string txetStr = "++++ 経験値表示(" + viewResult + ") ++++";
        for (int i = 0; i < CH.Count; i++) {
            txetStr = (txetStr + ("\n<b>" + CH[i].name + "の累計経験値[" + CH[i].exp + "] ⇨ レベル：" + CH[i].level + "/ スキルＰ：" + CH[i].skillPoint) + "pt.</b>");
        }
        mm.debugText.text = txetStr;
    }

    void Update() {
        // While hidden, the counter adds frame time. At 60 fps it passes 30 after about 1800
        // frames, and a left click restores the canvas at once.
        if (!GetComponent<Canvas>().enabled) {
            this.hideTimer += Time.deltaTime;
            if (Input.GetMouseButtonDown(0) || this.hideTimer > 30f) {
                this.GetComponent<Canvas>().enabled = true;
                // Restoring the canvas also brings back the mini cut-in panel, the status panel
                // and the first three mob gauges, so mobGauge needs at least three entries.
                this.ccm2.movePanel(true);
                this.mm.statusPanels.showStatus();
                for(var i=0;i<3;i++){
                    this.mobGauge[i].ShowGauge();
                }
            }
        } else {
            // Any frame with the canvas shown resets the count, so each hide starts a fresh 30
            // seconds.
            this.hideTimer = 0f;
        }
    }
}
}
