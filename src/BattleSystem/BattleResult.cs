/*
 * Drives the post-battle result screen. SetMembers computes the battle figures, rolls the dropped
 * items and lays out the slots of mm.pl.member, then slides the panel in. When the slide ends,
 * ShowEnd counts the figures up and GetEXP starts one expMover coroutine per occupied slot to
 * animate the experience and trust bars. Each coroutine marks its slot in coroutineEnds, and
 * setScreen marks empty slots in advance, so once every slot is done Update compares the inventory
 * with its limit and either opens the item box through itemDelivery or clears itemChoice. After
 * that, the Space key or Submit button calls OnResultViewEnd, which writes experience, items, gold
 * and score into gameDatas.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

namespace BattleSystem
{
    /// <summary>
    /// Must sit on the result panel object, because it looks up children such as ResultText,
    /// Member/memN, Destruction and DropItemPanel by path under its own transform. Many iTween
    /// callbacks here are bound by method-name strings, so renaming a callback breaks the tween
    /// that names it without any compile error.
    /// </summary>
    public class BattleResult : MonoBehaviour
    {
        /// <summary>
        /// Shortcut to the current game data, evaluated on each access, so it always reads whatever
        /// userData.GameData holds at that moment.
        /// </summary>
        private GameDataSet gddata
        {
            get
            {
                return gameDatas.Instance.userData.GameData;
            }
        }

        /// <summary>
        /// Found by scene object name in Start; setScreen, SetMembers and every later step read mm,
        /// and the drop and reward code reads mobCon.
        /// </summary>
        mainmenu mm;
        MobController mobCon;

        /// <summary>
        /// setSprite indexes this list by slot number (0 to 5) to pick a voice line, so it needs an
        /// entry for every slot that can be chosen there.
        /// </summary>
        public List<MemberController> member = new List<MemberController>();
        CoreSystem.SoundManager5 sounds;

        /// <summary>
        /// Holds the per-slot widgets; setScreen, SetMembers and OnResultViewEnd all index Member 0
        /// to 5, so it must hold six entries.
        /// </summary>
        public ResultMembers resultMembers = new ResultMembers();

        public GameObject chara;

        /// <summary>
        /// Battle figures filled by resultCulc; ShowEnd counts them up from zero, and OnClickSkip
        /// writes them directly.
        /// </summary>
        int round = 0;
        int destroy = 0;
        int maxDamage = 0;
        int totalDamage = 0;
        /// <summary>
        /// evaluation is numeric, and a value of 24 or more unlocks the bonus drop in
        /// createDropItem and the item image in viewEval. evalChr is the letter grade from
        /// CalcEval; the gold, experience, score and drop code check it for SS, S or A.
        /// </summary>
        int evaluation = 0;
        string evalChr = string.Empty;
        /// <summary>
        /// Gold and score computed by resultCulc, counted up in ShowEnd and granted in
        /// OnResultViewEnd.
        /// </summary>
        public int totalGold = 0, getScore = 0, totalExp = 0;
        /// <summary>
        /// Per-slot gains set by GetEXP: experience from culcExp and one trust point for each
        /// member still standing. AddExp may lower getExp to the character's cap before applying
        /// it.
        /// </summary>
        int[] getExp = new int[20];
        int[] getTrust = new int[20];
        /// <summary>
        /// Pending drops: built by createDropItem, thinned by DropCount, then handed to the item
        /// box or added to the inventory in OnResultViewEnd.
        /// </summary>
        public List<ItemDataSet> dropItems = new List<ItemDataSet>();
        /// <summary>
        /// drawItems and eraseItems walk this list rather than dropItems, which DropCount and
        /// itemDestruction change later.
        /// </summary>
        public List<ItemDataSet> dropItemView = new List<ItemDataSet>();
        /// <summary>
        /// Drops that skip the inventory limit check. DropCount moves them out of dropItems, and
        /// they are added either in itemDelivery or in OnResultViewEnd.
        /// </summary>
        public List<ItemDataSet> dropItemGets = new List<ItemDataSet>();

        public List<int> experience = new List<int>();
        public List<int> trust = new List<int>();
        public List<Image> evaluate = new List<Image>();

        public Image getItemImage;
        /// <summary>
        /// Discard-all button. It is enabled only when createDropItem produced items, and
        /// itemDelivery and itemDestruction disable it again.
        /// </summary>
        public Button destruction;



        /// <summary>
        /// Builds the drop-item slots once, as an 8-by-3 grid with 60 units between cells: slot i
        /// sits at column i % 8 and row i / 8, so slot 10 lands at (120, 60). The slots react to
        /// pointer enter and exit but not to clicks or drags, and they start hidden until drawItems
        /// shows them.
        /// </summary>
        void Awake()
        {
            for (int i = 0; i < 6; i++)
            {
                experience.Add(0);
                trust.Add(UnityEngine.Random.Range(0, 25));
            }
            // 24 matches the cap that createDropItem puts on dropItems, since drawItems writes
            // item k straight into slot k.
            for (int i = 0; i < 24; i++)
            {
                viewItems[i] = Instantiate(viewItem) as GameObject;
                viewItems[i].transform.SetParent(gameObject.transform.FindChild("DropItemPanel"));
                viewItems[i].transform.localScale = Vector3.one;
                viewItems[i].name = "drp" + i;
                viewItems[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(60 * (i % 8), 120 - 60 * (i / 8));
                viewItems[i].GetComponent<itemCView>().countView = 1;
                CoreSystem.coreDrugExpander c = viewItems[i].GetComponent<CoreSystem.coreDrugExpander>();
                c.enableClick = false;
                c.enableDrag = false;
                c.enableEnter = true;
                c.enableExit = true;
                viewItems[i].GetComponent<itemCView>().Hide();
            }
        }


        /// <summary>
        /// The lookups must come first because setScreen reads mm.pl and mm.gd.
        /// </summary>
        void Start()
        {

            mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
            mobCon = GameObject.Find("MobController").GetComponent<MobController>();
            sounds = CoreSystem.SoundManager5.Instance;



            DW = GameObject.Find("debugWindow").GetComponent<DebugWindow>();


            setScreen();
        }

        private List<bool> viewEndFlag = new List<bool>() { false, false, false, false, false, false };
        public bool viewEnd = false;
        public bool clexEnd = false;
        public bool addsEnd = false;
        public bool animEnd = false;
        public bool itemView = false;
        /// <summary>
        /// Set by itemDelivery. With it set, OnResultViewEnd leaves items to the item box path and
        /// does not add dropItems or dropItemGets itself.
        /// </summary>
        private bool deliverys = false;

        GameObject[] itemArea = new GameObject[3];

        public GameObject viewItem;
        GameObject[] viewItems = new GameObject[24];

        public GameObject TMC;
        public GameObject ItemTempPanel;

        private DebugWindow DW;


        /// <summary>
        /// Per-frame gate for the end of the result. It checks the inventory once after all bars
        /// finish, starts the item box when asked, and accepts the close key only after both steps
        /// are settled.
        /// </summary>
        void Update()
        {
            // Runs only after every slot's bar animation has finished; empty slots were marked
            // finished by setScreen.
            if (coroutineEnds.FindIndex(a => a == false) == -1 && !resultChecked)
            {
                // Clearing slot 0 and setting resultChecked keep this block from running again;
                // setScreen and SetMembers reset both for the next result.
                coroutineEnds[0] = false;
                resultChecked = true;

                // DropCount has side effects: it moves items that bypass the limit into
                // dropItemGets before the rest are counted. Example: 40 held entries, 5 remaining
                // drops and a limit of 42 give 45 > 42, so the item box opens.
                if (ItemCount(1) + DropCount() > ItemMaxCount(1))
                {
                    itemView = true;
                }
                else
                {
                    // Nothing overflows, so OnResultViewEnd adds the drops directly, and clearing
                    // itemChoice lets the close key through.
                    itemChoice = false;
                }
            }

            if (itemView)
            {
                // Cleared before the call so itemDelivery runs once per request.
                itemView = false;
                itemDelivery();
            }

            // Closing needs the bars done, no pending item box, no earlier close and itemChoice
            // cleared, either here or by DeliveryEnd.
            if (viewEnd && !itemView && !skipFlag && !itemChoice)
            {
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Submit"))
                {
                    // skipFlag stops further presses from granting the rewards again until
                    // SetMembers clears it.
                    skipFlag = true;
                    OnResultViewEnd();
                    mm.endBattleView = true;
                }
            }

        }

        /// <summary>
        /// Inventory limit for count slot n, taken from the guild data.
        /// </summary>
        public int ItemMaxCount( int n )
        {
            return gameDatas.Instance.userData.GuildData.FGRMaxCount( n );
        }

        /// <summary>
        /// Counts inventory entries, not units. An entry counts once if count[n] is above zero and
        /// its category is below 24, which leaves out the categories above 23 that DropCount sends
        /// to dropItemGets.
        /// </summary>
        public int ItemCount( int n )
        {
            return gameDatas.Instance.userData.userItem.FindAll( a => a.count[n] > 0 && a.category < 24 ).Count;
        }

        /// <summary>
        /// Returns how many drops still need an inventory place, after moving out those that do
        /// not: any item with category above 23, and any category 23 item whose index the player
        /// already holds. Example: drops of categories [5, 30, 23], where the 23 is already owned,
        /// leave [5] and return 1.
        /// </summary>
        public int DropCount()
        {
            if (dropItems.Count == 0)
            {
                return 0;
            }

            // Walking from the end lets RemoveAt run without skipping the element that follows the
            // removed one.
            for (int i = dropItems.Count - 1; i >= 0; i--)
            {
                if (dropItems[i].category > 23)
                {
                    dropItemGets.Add(dropItems[i]);
                    dropItems.RemoveAt(i);
                }
                else
                {
                    for (int j = 0; j < gameDatas.Instance.userData.userItem.Count; j++)
                    {
                        // The category 23 test sits inside the inventory scan, so a category 23
                        // item the player does not hold yet stays in dropItems.
                        if (dropItems[i].category == 23 && gameDatas.Instance.userData.userItem[j].index == dropItems[i].index)
                        {
                            dropItemGets.Add(dropItems[i]);
                            dropItems.RemoveAt(i);
                            // break is required because index i no longer refers to this item
                            // after RemoveAt.
                            break;
                        }
                    }
                }
            }

            return dropItems.Count;

        }

        /// <summary>
        /// Starts an endless slow ping-pong scale and a small vertical drift on the character
        /// image, with random periods, but only when effectLevel is 0 or lower.
        /// </summary>
        public void onIdle()
        {
            if (mm.effectLevel <= 0)
            {
                iTween.ScaleTo(chara, iTween.Hash("x", 1.01f, "y", 1.02f, "time", UnityEngine.Random.Range(4f, 4.5f), "delay", .5f, "looptype", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutSine));
                iTween.MoveBy(chara, iTween.Hash("y", .002f, "time", UnityEngine.Random.Range(4.5f, 5f), "delay", .5f, "looptype", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
            }
        }

        /// <summary>
        /// Resets the panel to its empty state before a result is shown: texts at zero, default
        /// colors, and every member widget, evaluation image, item image and the discard button
        /// hidden or disabled. The member widgets are enabled and then disabled again, so they end
        /// hidden; SetMembers enables the occupied slots afterwards.
        /// </summary>
        void setScreen()
        {
            viewEnd = false;
            clexEnd = false;

            // A slot holding -1 gets no expMover, so it is marked finished here or Update would
            // wait for it forever.
            for (int i = 0; i < 6; i++)
            {
                if (mm.pl.member[i] == -1)
                {
                    coroutineEnds[i] = true;
                }
                else
                {
                    coroutineEnds[i] = false;
                }
            }

            transform.FindChild("ResultText/Round-Text").gameObject.GetComponent<Text>().text = "0";
            transform.FindChild("ResultText/Destroy-Text").gameObject.GetComponent<Text>().text = "0";
            transform.FindChild("ResultText/MaxDamage-Text").gameObject.GetComponent<Text>().text = "0";
            // The child name ends in a space, and every lookup of this child repeats that exact
            // string.
            transform.FindChild("ResultText/TotalDamage-Text ").gameObject.GetComponent<Text>().text = "0";
            transform.FindChild("ResultText/Evaluation-Text").gameObject.GetComponent<Text>().text = "0";
            transform.FindChild("ResultText/Gold-Text").gameObject.GetComponent<Text>().text = "+0";
            transform.FindChild("ResultText/Score-Text").gameObject.GetComponent<Text>().text = "+0";
            // The totals show the gold and score held before this battle's gains are added.
            transform.FindChild("ResultText/TotalGold-Text").gameObject.GetComponent<Text>().text = mm.gd.gold.ToString();
            transform.FindChild("ResultText/TotalScore-Text").gameObject.GetComponent<Text>().text = mm.gd.score.ToString();
            transform.FindChild("ResultText/Round-Text").gameObject.GetComponent<Text>().color = new Color(0.196f, 0.196f, 0.196f, 1f);
            transform.FindChild("ResultText/Destroy-Text").gameObject.GetComponent<Text>().color = new Color(0.196f, 0.196f, 0.196f, 1f);
            transform.FindChild("ResultText/MaxDamage-Text").gameObject.GetComponent<Text>().color = new Color(0.196f, 0.196f, 0.196f, 1f);
            transform.FindChild("ResultText/TotalDamage-Text ").gameObject.GetComponent<Text>().color = new Color(0.196f, 0.196f, 0.196f, 1f);
            transform.FindChild("ResultText/Evaluation-Text").gameObject.GetComponent<Text>().color = new Color(0.196f, 0.196f, 0.196f, 1f);
            transform.FindChild("ResultText/Gold-Text").gameObject.GetComponent<Text>().color = new Color(0.196f, 0.196f, 0.196f, 1f);
            transform.FindChild("ResultText/Score-Text").gameObject.GetComponent<Text>().color = new Color(0.196f, 0.196f, 0.196f, 1f);
            getItemImage.color = new Color(1f, 1f, 1f, 1f);
            transform.FindChild("Destruction").gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            GameObject.Find("charaImage").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

            for (int i = 0; i < 6; i++)
            {
                resultMembers.Member[i].HeartImage.color = new Color(1f, 1f, 1f, 1f);
                resultMembers.Member[i].Trust.color = new Color(1f, 1f, 1f, 1f);
                resultMembers.Member[i].TrustUpImage.color = new Color(1f, 1f, 1f, 1f);
                resultMembers.Member[i].Lv.color = new Color(1f, 1f, 1f, 1f);
                resultMembers.Member[i].LevelUpImage.color = new Color(1f, 1f, 1f, 1f);
                resultMembers.Member[i].EXP.color = new Color(1f, 1f, 1f, 1f);
                resultMembers.Member[i].image.color = new Color(1f, 1f, 1f, 1f);
                transform.FindChild("Member/mem" + i + "/EXP-Bar/Fill Area/Fill").gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                transform.FindChild("Member/mem" + i + "/R-Bar/Fill Area/Fill").gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                resultMembers.Member[i].image.enabled = true;
                resultMembers.Member[i].Lv.enabled = true;
                resultMembers.Member[i].EXP.enabled = true;
                resultMembers.Member[i].Trust.enabled = true;
            }
            foreach (Image img in evaluate)
            { img.enabled = false; }
            getItemImage.enabled = false;
            destruction.interactable = false;
            foreach (ResultItems member in resultMembers.Member)
            {
                member.image.enabled = false;
                member.Lv.enabled = false;
                member.EXP.enabled = false;
                member.Trust.enabled = false;
                member.HeartImage.enabled = false;
                member.LevelUpImage.enabled = false;
                member.TrustUpImage.enabled = false;
            }
        }

        public bool skipFlag = false;
        public bool itemChoice = false;
        private bool resultChecked = false;

        /// <summary>
        /// One handle per slot, so GetEXP and OnResultViewEnd can stop a running bar animation
        /// before restarting it or closing.
        /// </summary>
        private UnityEngine.Coroutine[] barCoroutine = new Coroutine[6];
        /// <summary>
        /// Holds one flag per slot, set to true once that slot's bars are done or the slot is
        /// empty; Update waits until all six are true.
        /// </summary>
        private List<bool> coroutineEnds = new List<bool> { false, false, false, false, false, false };

        /// <summary>
        /// Entry point for showing a result, and the call order matters. resultCulc sets evaluation
        /// and evalChr, which createDropItem reads; setScreen must clear the widgets before this
        /// method enables the occupied ones; createDropItem fills dropItemView for drawItems;
        /// onShow starts the slide that leads to the count-up and the bars. itemChoice blocks the
        /// close key until Update has checked the inventory.
        /// </summary>
        public void SetMembers()
        {
            sounds.PlayBgm("bgm/tn05_bgm21");
            skipFlag = false;
            resultChecked = false;
            itemChoice = true;
            resultCulc();
            setScreen();
            createDropItem();
            drawItems();
            onShow();
            // Loops over every entry of mm.pl.member, but widgets exist only for slots 0 to 5,
            // hence the i < 6 test.
            for (int i = 0; i < mm.pl.member.Count; i++)
            {
                if (mm.pl.member[i] != -1)
                {
                    mm.pp[mm.pl.member[i]].CheckExp();
                    if (i < 6)
                    {
                        resultMembers.Member[i].HeartAnim.AnimStart();
                        resultMembers.Member[i].HeartImage.enabled = true;
                        resultMembers.Member[i].TrustUpAnim.AnimStart();
                        resultMembers.Member[i].LevelUpAnim.AnimStart();
                        // The portrait file is chosen by the slot's member number in two digits;
                        // for example, 7 loads uiBR_ch07.
                        resultMembers.Member[i].image.sprite = binaryLoad.loadPng2Sprite("btlCutin/uiBR_ch" + string.Format("{0:D2}", mm.pl.member[i]), 0.5f, 0f);
                        resultMembers.Member[i].Lv.text = string.Format("<color=#EAA63FFF>Lv:</color>{0}", mm.pp[mm.pl.member[i]].level);
                        resultMembers.Member[i].EXP.text = string.Format("<color=#EAA63FFF>Exp:</color>+{0}", 0);
                        resultMembers.Member[i].Trust.text = string.Format("<color=#EAA63FFF>Rank:</color>{0}", mm.pp[mm.pl.member[i]].reliance.level);
                        resultMembers.Member[i].image.enabled = true;
                        resultMembers.Member[i].Lv.enabled = true;
                        resultMembers.Member[i].EXP.enabled = true;
                        resultMembers.Member[i].Trust.enabled = true;
                        float nextExp = mm.pp[mm.pl.member[i]].CheckNextLevel(gameDatas.Instance.userData.GameData.difficulty);
                        // Experience gained within the current level: level L starts at (L-1)^2 *
                        // coeff_Lv. Example: level 3, coeff_Lv 100 and exp 450 give 450 - 400 =
                        // 50, and if CheckNextLevel returns 500 the bar starts at 10. A nextExp of
                        // 0 leaves the bar empty instead of dividing.
                        float nowExp = nextExp != 0 ? mm.pp[mm.pl.member[i]].exp - Mathf.Pow((mm.pp[mm.pl.member[i]].level - 1), 2) * mm.pp[mm.pl.member[i]].coeff_Lv : 0;
                        if(nextExp == 0)
                        { resultMembers.Member[i].EXP_Bar.value = 0; }
                        else
                        { resultMembers.Member[i].EXP_Bar.value = nowExp / nextExp * 100; }
                    }
                }
            }
        }

        /// <summary>
        /// Shows dropItemView[i] in slot i; createDropItem's cap of 24 keeps i inside the slot
        /// array.
        /// </summary>
        private void drawItems()
        {
            for (int i = 0; i < dropItemView.Count; i++)
            {
                viewItems[i].GetComponent<itemCView>().DataDraw(dropItemView[i]);
                viewItems[i].GetComponent<itemCView>().Show();
            }
        }

        /// <summary>
        /// Hides as many slots as drawItems showed, counting from the same dropItemView list.
        /// </summary>
        private void eraseItems()
        {
            for (int i = 0; i < dropItemView.Count; i++)
            {
                viewItems[i].GetComponent<itemCView>().Hide();
            }
            return;
        }

        /// <summary>
        /// Builds dropItems from four sources in turn: the monster party's own item roll, one roll
        /// per hunting-log entry, a chance at an extra table item, and a bonus table item for a
        /// high evaluation. It then splits type 0 stacks into single units, keeps at most 24
        /// entries, and enables the discard button when anything dropped.
        /// </summary>
        private void createDropItem()
        {
            // Milestone effect 57 raises the drop threshold and 58 lowers it. Their difference
            // goes unclamped to GetItem and, clamped, to the per-kill rolls below.
            float itemUp = gameDatas.Instance.userData.PlayerPartyData.GetMstoneEffect(57);
            float itemDo = gameDatas.Instance.userData.PlayerPartyData.GetMstoneEffect(58);
            List<TBoxItem> tmpdrops = mobCon.monsterParty.GetItem(mobCon.MonsterData, mm.pl.GetPassive("PA014"), (itemUp - itemDo));

            int thief = gameDatas.Instance.userData.GuildData.thiefs;

            // Clamps the net bonus to between -1000 and 1000, the full span of the per-mille roll;
            // for example, 1500 becomes 1000.
            float dropOther = itemUp - itemDo > 1000f ? 1000f : itemUp - itemDo >= -1000f ? itemUp - itemDo : -1000f;

            for (int i = 0; i < mm.huntingLog.Count; i++)
            {
                var mobData = mobCon.MonsterData.Find(a => a.id == mm.huntingLog[i].id);
                //ドロップアイテム参照
                int itemIndex = mobData.GetItemIndex();
                // A monster with no drop entry is skipped; later kills in the log still get a
                // roll.
                if (itemIndex == -1) { continue; }
                // Per-mille roll, since Random.Range(0, 1000) yields 0 to 999. Example: rating
                // 100, passive PA014 at 0, thiefs 20 and dropOther 30 sum to 150, a 15% chance.
                if (UnityEngine.Random.Range(0, 1000) < mobData.itemDrops[itemIndex].rating + mm.pl.GetPassive("PA014") + thief + dropOther)
                {
                    tmpdrops.Add(new TBoxItem(mobData.itemDrops[itemIndex].id, mobData.itemDrops[itemIndex].count));
                }
            }

            // An extra table item with a (50 + 5 per log entry)% chance against a roll of 0 to 99:
            // 4 entries give 70%, and 10 or more make it certain. An empty log never gets one.
            if ((50 + mm.huntingLog.Count * 5) > UnityEngine.Random.Range(0, 100) && mm.huntingLog.Count > 0)
            {

                // Table choice by battle type: type 11 uses the floor's tBoxRank[2], types 10, 1
                // and 2 use tBoxRank[1], and any other type uses the floor's battle table.
                if (gddata.battleInfo.battleType == 11)
                {
                    tmpdrops.Add(new DropListDataSet(gameDatas.loadDataSetDynamicCached<DropListDataSet>()[gddata.quests.floors[gddata.floorNo].tBoxRank[2]]).GetItem());
                }
                else if (gddata.battleInfo.battleType == 10 || gddata.battleInfo.battleType == 1 || gddata.battleInfo.battleType == 2)
                {
                    tmpdrops.Add(new DropListDataSet(gameDatas.loadDataSetDynamicCached<DropListDataSet>()[gddata.quests.floors[gddata.floorNo].tBoxRank[1]]).GetItem());
                }
                else
                {
                    tmpdrops.Add(new DropListDataSet(gameDatas.loadDataSetDynamicCached<DropListDataSet>()[gddata.quests.floors[gddata.floorNo].battle]).GetItem());
                }
            }

            if (gddata.quests != null && gddata.quests.floors.Count > 0 && gddata.floorNo < gddata.quests.floors.Count)
            {
                if (evaluation >= 24)
                {
                    // mode picks tBoxRank[0], [1] or [2]. Grade SS or S gives 2 in type 11 and 1
                    // in types 10, 1 and 2; grade A gives 1 only in type 11; everything else stays
                    // 0. Difficulty 4 and 5 shift the table by 12 and 24. Example: grade S, type
                    // 11 and difficulty 5 read tBoxRank[2] + 24.
                    int mode = 0;
                    int rank;
                    int offset = 0;
                    switch (evalChr)
                    {
                        case "SS":
                        case "S":
                            if (gddata.battleInfo.battleType == 11)
                            {
                                mode = 2;
                            }
                            else if (gddata.battleInfo.battleType == 10 || gddata.battleInfo.battleType == 1 || gddata.battleInfo.battleType == 2)
                            {
                                mode = 1;
                            }
                            break;
                        case "A":
                            if (gddata.battleInfo.battleType == 11)
                            {
                                mode = 1;
                            }
                            break;
                        default:
                            break;
                    }
                    switch (gameDatas.Instance.userData.GameData.difficulty)
                    {
                        case 4:
                            offset = 12;
                            break;
                        case 5:
                            offset = 24;
                            break;
                        default:
                            break;
                    }
                    // Battle types 1 and above read a tBoxRank table; type 0 and below read the
                    // floor's battle table, with the same offset.
                    if (gddata.battleInfo.battleType >= 1)
                    {
                        tmpdrops.Add(new DropListDataSet(gameDatas.loadDataSetDynamicCached<DropListDataSet>()[gddata.quests.floors[gddata.floorNo].tBoxRank[mode] + offset]).GetItem());
                    }
                    else
                    {
                        tmpdrops.Add(new DropListDataSet(gameDatas.loadDataSetDynamicCached<DropListDataSet>()[gddata.quests.floors[gddata.floorNo].battle + offset]).GetItem());
                    }
                    ItemDataSet c = new ItemDataSet(gameDatas.loadDataSetDynamicCached<ItemDataSet>()[tmpdrops[tmpdrops.Count - 1].id]);
                }
            }

            for (int i = 0; i < tmpdrops.Count; i++)
            {
                ItemDataSet _item = new ItemDataSet(gameDatas.loadDataSetDynamicCached<ItemDataSet>()[tmpdrops[i].id]);
                // Type 0 items are split into one entry per unit, each with count[1] set to 1, so
                // a drop of three becomes three entries. Other types stay as one entry holding the
                // whole count.
                if (_item.type == 0)
                {
                    for (int j = 0; j < tmpdrops[i].count; j++)
                    {
                        _item.count[1] = 1;
                        dropItems.Add(new ItemDataSet(_item));
                    }
                }
                else
                {
                    _item.count[1] = tmpdrops[i].count;
                    dropItems.Add(new ItemDataSet(_item));
                }
            }
            // Keeps the last 24 entries, matching the 24 slots built in Awake; for example, 30
            // drops lose the first 6.
            if (dropItems.Count > 24)
            {
                dropItems.RemoveRange(0, dropItems.Count - 24);
            }

            for (int i = 0; i < dropItems.Count; i++)
            {
                dropItems[i].CreateItem(true);
            }

            if (dropItems.Count > 0)
            {
                destruction.interactable = true;
            }


            // The display list is taken here, before DropCount or itemDestruction change
            // dropItems.
            dropItemView = CloneObj.CloneObject<List<ItemDataSet>>(dropItems);
        }

        /// <summary>
        /// Used when the drops would overflow the inventory. The remaining dropItems go to the item
        /// box panel for the player to choose from, and the discard button is disabled. Items in
        /// dropItemGets skip the choice and are added at once, adding count[1] to an owned entry
        /// with the same index or appended as a new entry. Update keeps the close key blocked until
        /// DeliveryEnd clears itemChoice.
        /// </summary>
        private void itemDelivery()
        {
            destruction.interactable = false;

            deliverys = true;

            ItemTempPanel.GetComponent<ItemTempPanelHandler>().items.Clear();
            ItemTempPanel.GetComponent<ItemTempPanelHandler>().items.AddRange(dropItems);

            TMC.GetComponent<TempSceneControl>().OpenItemBox();

            if (dropItemGets.Count > 0)
            {
                foreach (ItemDataSet item in dropItemGets)
                {
                    int itemIndex = -1;

                    if ((itemIndex = gameDatas.Instance.userData.userItem.FindIndex(a => a.index == item.index)) > -1)
                    {
                        gameDatas.Instance.userData.userItem[itemIndex].count[1] += item.count[1];
                    }
                    else
                    {
                        gameDatas.Instance.userData.userItem.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Clears itemChoice, which lets Update accept the close key again.
        /// </summary>
        public void DeliveryEnd()
        {
            itemView = false;
            itemChoice = false;

        }

        /// <summary>
        /// Asks for confirmation; itemDestruction receives the yes or no answer.
        /// </summary>
        public void openDialog()
        {
            GameObject.Find("dialogPrefab").GetComponent<dialogControl>().ShowDialog("Discard all dropped items?", itemDestruction, dialogControl.Mode.YesNo);
        }

        /// <summary>
        /// On yes, it hides the shown slots and clears dropItems. dropItemGets keeps whatever
        /// DropCount has already moved into it.
        /// </summary>
        public void itemDestruction(bool yn)
        {
            if (yn)
            {
                eraseItems();
                dropItems.Clear();
                destruction.interactable = false;
            }
        }

        /// <summary>
        /// Sums goldRate times kill count, using each killed id as a list index into MonsterData,
        /// then applies the grade bonus, milestone effect 56 and avgFlags[46] as a percentage,
        /// truncating at each step. Example: two kills at 50 and one at 30 give 130; grade S makes
        /// 182; an effect of 0.1 gives (int)200.2 = 200; a flag of 10 gives 220.
        /// </summary>
        int GetGolds()
        {
            float gold = 0;
            for (int i = 0; i < mobCon.monsterParty.killedLog.Count; i++)
            {
                gold += mobCon.MonsterData[mobCon.monsterParty.killedLog[i].id].goldRate * mobCon.monsterParty.killedLog[i].count;
            }
            if (evalChr == "SS" || evalChr == "S")
            { gold *= 1.4f; }
            else if (evalChr == "A")
            { gold *= 1.2f; }
            float itemGold = gameDatas.Instance.userData.PlayerPartyData.GetMstoneEffect(56);
            gold = (int)((float)gold * (1f + itemGold));
            gold = (int)(gold * (1 + gameDatas.Instance.userData.GameData.avgFlags[46] / 100f));
            return (int)gold;
        }

        /// <summary>
        /// Averages the level of every entry in mm.pp with state above 0, using integer division,
        /// then adds battle-type and grade bonuses. The ranges on the level gap do not overlap, so
        /// exactly one multiplier applies. The result is floored at 1 and scaled by difficulty, by
        /// milestone effect 56 (the same effect GetGolds uses) and by avgFlags[47] as a percentage.
        /// Example: type 10 and grade S give 6; a gap of -5 keeps it 6; a difficulty sum of 3 gives
        /// 18.
        /// </summary>
        int culcScore()
        {
            float score = 1f, itemScore;
            int lv = 0, d, count = 0;
            for (int i = 0; i < mm.pp.Count; i++)
            {
                if (mm.pp[i].state > 0)
                {
                    lv += mm.pp[i].level;
                    count++;
                }
            }
            lv /= count;
            switch (mm.gd.battleInfo.battleType)
            {
                case 10:
                    score += 3;
                    break;
                case 11:
                    score += 10;
                    break;
                default:
                    break;
            }
            switch (evalChr)
            {
                case "SS":
                case "S":
                    score += 2;
                    break;
                case "A":
                    score += 1;
                    break;
                default:
                    break;
            }

            d = lv - mobCon.avgLv;
            if (d < -20)
            {
                score *= 2;
            }
            if (-20 <= d && d < -10)
            {
                score *= 1.5f;
            }
            if (-10 <= d && d < -2)
            {
                score *= 1f;
            }
            if (-2 <= d && d < 0)
            {
                score *= 0.75f;
            }
            if (0 <= d && d < 2)
            {
                score *= 0.5f;
            }
            if (2 <= d && d < 10)
            {
                score *= 0.25f;
            }
            if (10 <= d)
            {
                score *= 0.125f;
            }


            score = score > 1f ? score : 1f;
            int value = (int)((mm.gd.difficulty + mm.gd.difficulty2) * score);
            itemScore = gameDatas.Instance.userData.PlayerPartyData.GetMstoneEffect(56);
            score = value * (1 + itemScore);
            return (int)((int)score * (1 + gameDatas.Instance.userData.GameData.avgFlags[47] / 100f));
        }

        /// <summary>
        /// Picks a random slot with a living member for the victory portrait and voice. Draws that
        /// land on an empty slot are retried without being counted; draws on a member with hp 0 are
        /// counted, and after more than 100 of them the loop stops with no slot chosen.
        /// </summary>
        private void setSprite()
        {
            int memberPos = -1;
            int n = 0;
            while (true)
            {
                int rnd = UnityEngine.Random.Range(0, 6);
                if (mm.pl.member[rnd] != -1)
                {
                    if (mm.pp[mm.pl.member[rnd]].status.hp.now > 0)
                    {
                        memberPos = rnd;
                        break;
                    }
                    else
                    {
                        if (100 < n)
                        {
                            break;
                        }
                        n++;
                    }
                }
            }
            int value = -1;
            for (int i = 0; i < 6; i++)
            {
                if (mm.pl.member[i] != -1 && mm.pp[mm.pl.member[i]].status.hp.now < 1)
                {
                    value = 10;
                }
            }

            value = value != -1 ? value : UnityEngine.Random.Range(11, 13);
            sp = binaryLoad.loadPng2Sprite("btlCutin/uiBR_chara" + string.Format("{0:D2}", mm.pp[mm.pl.member[memberPos]].id), 0.5f, 0f);
            chara.GetComponent<Image>().sprite = sp;
            chara.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            sounds.PlayVoice("voice/" + member[memberPos].charVoiceList[value], false, false);
            onIdle();
        }

        /// <summary>
        /// The sprite most recently loaded by setSprite or by a rank-stamp method.
        /// </summary>
        private Sprite sp;

        /// <summary>
        /// Slides the panel to y 432 over one second, then ShowEnd runs. viewEnd is cleared so the
        /// close key waits for the new bars.
        /// </summary>
        public void onShow()
        {
            viewEnd = false;
            iTween.MoveTo(gameObject, iTween.Hash("y", 432, "time", 1f, "easeType", iTween.EaseType.easeOutExpo, "oncomplete", "ShowEnd", "oncompletetarget", gameObject));
        }

        /// <summary>
        /// With effectLevel 2, the portrait and voice are skipped. The figures count up with delays
        /// of 0.1, 0.2 and 0.3 seconds. Each count-up except gold and score shows its rank stamp
        /// when it completes. GetEXP(false) starts the bar animations at the same time.
        /// </summary>
        public void ShowEnd()
        {
            if (mm.effectLevel != 2)
            {
                setSprite();
                iTween.MoveTo(chara, iTween.Hash("x", 960, "time", .75f, "easeType", iTween.EaseType.easeOutExpo));
            }

            iTween.ValueTo(gameObject, iTween.Hash("delay", .1f, "time", .5f, "from", 0, "to", round, "onupdate", "UpDateRound", "oncomplete", "viewRound", "oncompletetarget", gameObject));
            iTween.ValueTo(gameObject, iTween.Hash("delay", .1f, "time", .5f, "from", 0, "to", destroy, "onupdate", "UpDateDestroy", "oncomplete", "viewDestroy", "oncompletetarget", gameObject));
            iTween.ValueTo(gameObject, iTween.Hash("delay", .2f, "time", .5f, "from", 0, "to", maxDamage, "onupdate", "UpdateMaxDamage", "oncomplete", "viewMax", "oncompletetarget", gameObject));
            iTween.ValueTo(gameObject, iTween.Hash("delay", .2f, "time", .5f, "from", 0, "to", totalDamage, "onupdate", "UpdateTotalDamage", "oncomplete", "viewTotal", "oncompletetarget", gameObject));
            iTween.ValueTo(gameObject, iTween.Hash("delay", .3f, "time", .5f, "from", 0, "to", evaluation, "onupdate", "UpdateEvaluation", "oncomplete", "viewEval", "oncompletetarget", gameObject));
            iTween.ValueTo(gameObject, iTween.Hash("delay", .3f, "time", .5f, "from", 0, "to", totalGold, "onupdate", "UpdateTotalGold"));
            iTween.ValueTo(gameObject, iTween.Hash("delay", .3f, "time", .5f, "from", 0, "to", getScore, "onupdate", "UpdateGetScore"));

            GetEXP(false);
        }

        /// <summary>
        /// Values kept by resultCulc for the rank-stamp methods that run later.
        /// </summary>
        private int target, startMob, maxHP;
        private float avgHP;

        /// <summary>
        /// Reads the battle record from mm.resultData and the monster controller. evalChr must be
        /// set before GetGolds and culcScore, which both read it.
        /// </summary>
        void resultCulc()
        {
            MobController mob = mobCon.GetComponent<MobController>();
            target = mob.monsterParty.targetRound;
            startMob = mob.startMob;
            maxHP = mm.resultData.maxHPMobs;
            // Average HP per spawned monster; the evaluation and the damage rank stamps use it.
            avgHP = maxHP / mm.resultData.spawnMobs;
            round = (int)gameDatas.Instance.userData.GameData.battleInfo.GetRound() + 1;
            destroy = mm.resultData.deathMobs;
            maxDamage = mm.resultData.maxDamage.damage;
            totalDamage = mm.resultData.totalDamage;

            evalChr = mm.resultData.CalcEval(target, startMob, avgHP, maxHP);
            evaluation = mm.resultData.evaluation;
            totalGold = GetGolds();
            getScore = culcScore();
        }

        /// <summary>
        /// Each stamp method loads the rank image that getRank names for its figure, shows it and
        /// plays the hammer sound. The count-up tweens in ShowEnd call them on completion, and
        /// OnClickSkip calls them directly.
        /// </summary>
        void viewRound()
        {
            sp = binaryLoad.loadPng2Sprite("btlCutin/uiBR_rank" + mm.resultData.getRank(0, mm.resultData.CalcRound(target)), 0.5f, 0f);
            transform.FindChild("ResultText/Round-Image").gameObject.GetComponent<Image>().sprite = sp;
            transform.FindChild("ResultText/Round-Image").gameObject.GetComponent<Image>().enabled = true;
            sounds.PlaySound(string.Empty, "se/SE0647_woodHammer", 0f);
        }

        void viewDestroy()
        {
            sp = binaryLoad.loadPng2Sprite("btlCutin/uiBR_rank" + mm.resultData.getRank(1, mm.resultData.CalMob(startMob)), 0.5f, 0f);
            transform.FindChild("ResultText/Destroy-Image").gameObject.GetComponent<Image>().sprite = sp;
            transform.FindChild("ResultText/Destroy-Image").gameObject.GetComponent<Image>().enabled = true;
            sounds.PlaySound(string.Empty, "se/SE0647_woodHammer", 0f);
        }

        void viewMax()
        {
            sp = binaryLoad.loadPng2Sprite("btlCutin/uiBR_rank" + mm.resultData.getRank(0, mm.resultData.CalMaxDM(avgHP, maxHP)), 0.5f, 0f);
            transform.FindChild("ResultText/MaxDamage-Image").gameObject.GetComponent<Image>().sprite = sp;
            transform.FindChild("ResultText/MaxDamage-Image").gameObject.GetComponent<Image>().enabled = true;
            sounds.PlaySound(string.Empty, "se/SE0647_woodHammer", 0f);
        }

        void viewTotal()
        {
            sp = binaryLoad.loadPng2Sprite("btlCutin/uiBR_rank" + mm.resultData.getRank(0, mm.resultData.CalTolDM(avgHP)), 0.5f, 0f);
            transform.FindChild("ResultText/TotalDamage-Image").gameObject.GetComponent<Image>().sprite = sp;
            transform.FindChild("ResultText/TotalDamage-Image").gameObject.GetComponent<Image>().enabled = true;
            sounds.PlaySound(string.Empty, "se/SE0647_woodHammer", 0f);
        }

        void viewEval()
        {
            sp = binaryLoad.loadPng2Sprite("btlCutin/uiBR_rank" + evalChr, 0.5f, 0f);
            transform.FindChild("ResultText/Evaluation-Image").gameObject.GetComponent<Image>().sprite = sp;
            transform.FindChild("ResultText/Evaluation-Image").gameObject.GetComponent<Image>().enabled = true;
            sounds.PlaySound(string.Empty, "se/SE0647_woodHammer", 0f);
            // Same threshold as the bonus drop in createDropItem, an evaluation of 24 or more.
            if (evaluation > 23)
            {
                getItemImage.enabled = true;
            }
        }

        /// <summary>
        /// The onupdate targets of the count-up tweens in ShowEnd, looked up by the name strings
        /// written there.
        /// </summary>
        void UpDateRound(int r)
        {
            transform.FindChild("ResultText/Round-Text").gameObject.GetComponent<Text>().text = string.Format("{0}", r);
        }

        void UpDateDestroy(int r)
        {
            transform.FindChild("ResultText/Destroy-Text").gameObject.GetComponent<Text>().text = string.Format("{0}", r);
        }

        void UpdateMaxDamage(int r)
        {
            transform.FindChild("ResultText/MaxDamage-Text").gameObject.GetComponent<Text>().text = string.Format("{0}", r);
        }

        void UpdateTotalDamage(int r)
        {
            transform.FindChild("ResultText/TotalDamage-Text ").gameObject.GetComponent<Text>().text = string.Format("{0}", r);
        }

        void UpdateEvaluation(int r)
        {
            transform.FindChild("ResultText/Evaluation-Text").gameObject.GetComponent<Text>().text = string.Format("{0}", r);
        }

        void UpdateTotalGold(int r)
        {
            transform.FindChild("ResultText/Gold-Text").gameObject.GetComponent<Text>().text = string.Format("+{0}", r);
        }

        void UpdateGetScore(int r)
        {
            transform.FindChild("ResultText/Score-Text").gameObject.GetComponent<Text>().text = string.Format("+{0}", r);
        }

        /// <summary>
        /// Plans the bar animation for one character. ExpPerNow and ExpPerNext hold the start and
        /// end percentages of each bar segment, one segment per level crossed plus a final partial
        /// one. ExpValuesGet is the gain shown in the counter text.
        /// </summary>
        class expValuesList
        {
            public List<float> ExpPerNext = new List<float>();
            public List<float> ExpPerNow = new List<float>();
            public int ExpValuesGet = 0;
            public int ExpValuesNow = 0;
            public string name;

            /// <summary>
            /// With sw true it plans experience from exp, level and coeff_Lv; with sw false it
            /// plans trust from the reliance exp and level, using a fixed coefficient of 50.
            /// </summary>
            public void getValueExp(CharaDataSet ch, int gets, bool sw)
            {
                name = ch.name;
                int exp = 0, next = 0, coeff = 0;
                if (sw)
                {
                    exp = ch.exp;
                    next = ch.level;
                    coeff = ch.coeff_Lv;
                }
                else
                {
                    ch.reliance.Exp2Levels();
                    exp = ch.reliance.exp;
                    next = ch.reliance.level;
                    coeff = 50;
                }
                gameDatas.Instance.userData.GameData.MaxAddLevels();
                int _gets = gets;

                // Level L spans (L-1)^2 * coeff to L^2 * coeff, a width of (2L-1) * coeff; for
                // level 3 and coeff 100 that is 400 to 900.
                int nowexp = exp - getLevel2Exp(next, coeff);
                int nextexp = getNextExp(next, coeff) - getLevel2Exp(next, coeff);

                // Experience is capped by GetCapExp, while trust uses a fixed high ceiling.
                // Example: a cap of 10000, exp 9800 and a gain of 500 clamp the gain to 200.
                int cap = (sw ? ch.GetCapExp() : 2130706432);
                ExpValuesNow = 0;
                ExpValuesGet = gets;
                if (cap < gets + exp)
                {
                    _gets = ExpValuesGet = cap - exp;
                }
                // Each full level crossed adds a segment ending at 100 and carries the rest over.
                // Example: level 3, coeff 100, exp 450 and a gain of 600 give nowexp 50 of 500, so
                // the first segment runs 10 to 100; 150 carries into level 4, whose span is 700,
                // and the last segment runs 0 to about 21.4.
                while (nowexp + _gets >= nextexp)
                {
                    ExpPerNext.Add(100);
                    ExpPerNow.Add(percent(nowexp, nextexp));
                    _gets = nowexp + _gets - nextexp;
                    next++;
                    nowexp = 0;
                    nextexp = getNextExp(next, coeff) - getLevel2Exp(next, coeff);
                }
                ExpPerNext.Add(percent(nowexp + _gets, nextexp));
                ExpPerNow.Add(percent(nowexp, nextexp));
            }

            private int getNextExp(int level, int coeff)
            {
                return (int)Mathf.Pow(level, 2) * coeff;
            }
            private int getLevel2Exp(int level, int coeff)
            {
                return (int)Mathf.Pow(level - 1, 2) * coeff;
            }
            private float percent(float now, float next)
            {
                return (float)now / (float)next * 100f;
            }
            public void viewGetExp(int gets, CharaDataSet ch)
            {
                for(int i = 0; i < ExpPerNext.Count ; i++)
                {
                }
            }
        }

        /// <summary>
        /// Computes each occupied slot's gains and restarts its bar animation; skip makes the
        /// tweens instant. A member whose hp.now is 0 or less gets no experience and no trust;
        /// others get culcExp for their level and one trust point.
        /// </summary>
        void GetEXP(bool skip)
        {
            expValuesList[] expVL = new expValuesList[20];
            expValuesList[] truVL = new expValuesList[20];
            for (int i = 0; i < mm.pl.member.Count; i++)
            {
                expVL[i] = new expValuesList();
                truVL[i] = new expValuesList();
                if (mm.pl.member[i] != -1)
                {
                    getExp[i] = mm.pp[mm.pl.member[i]].status.hp.now > 0 ? culcExp(mm.pp[mm.pl.member[i]].level) : 0;
                    getTrust[i] = mm.pp[mm.pl.member[i]].status.hp.now > 0 ? 1 : 0;
                    expVL[i].getValueExp(mm.pp[mm.pl.member[i]], getExp[i], true);
                    truVL[i].getValueExp(mm.pp[mm.pl.member[i]], getTrust[i], false);
                    clexEnd = true;
                }
            }

            // Any running animation for the slot is stopped first, so OnClickSkip can replace the
            // animations that ShowEnd started.
            for (int i = 0; i < 6; i++)
            {
                if (barCoroutine[i] != null)
                {
                    StopCoroutine(barCoroutine[i]);
                }
                if (mm.pl.member[i] != -1)
                {
                    barCoroutine[i] = StartCoroutine(expMover(expVL[i], truVL[i], i, skip));
                }
            }

            // Applies the gains to the object returned by CloneObj.CloneObject; the entries of
            // CharaData themselves are updated in AddExp.
            for (int i = 0; i < 6; i++)
            {
                if (mm.pl.member[i] != -1)
                {
                    CharaDataSet ch = CloneObj.CloneObject<CharaDataSet>(gameDatas.Instance.userData.CharaData[mm.pl.member[i]]);

                    ch.AddExp(getExp[i]);
                    ch.reliance.AddExp(getTrust[i]);
                }
            }
        }

        /// <summary>
        /// Commits the gains to the CharaData entries of the occupied slots, after handing a
        /// CloneObject copy of all character data to DW.CH. Experience is clamped to the cap first:
        /// with a cap of 10000, exp 9800 and a gain of 500, the gain becomes 200. Levels, trust
        /// rank, skill points and status are then recomputed in that order.
        /// </summary>
        public void AddExp()
        {
            DW.CH = CloneObj.CloneObject<List<CharaDataSet>>(gameDatas.Instance.userData.CharaData);
            DW.viewResult = true;

            for (int i = 0; i < mm.pl.member.Count; i++)
            {
                if (mm.pl.member[i] != -1)
                {
                    CharaDataSet ch = gameDatas.Instance.userData.CharaData[mm.pl.member[i]];
                    int _ge = ch.GetCapExp();
                    getExp[i] = _ge >= (getExp[i] + ch.exp) ? getExp[i] : _ge - ch.exp;

                    ch.AddExp(getExp[i]);
                    ch.Exp2Levels();
                    ch.reliance.AddExp(getTrust[i]);
                    ch.reliance.Exp2Levels();
                    ch.Level2SkillPoints();
                    // The status (maximum HP and MP and the rest) follows the new level.
                    ch.SetAllStatus();
                }
            }
            addsEnd = true;
        }

        /// <summary>
        /// The gap between the monster average level and the member's level is clamped to -20..20
        /// and changes experience by 5% per level. Example: average 40 and member 30 give a gap of
        /// 10; a raw sum of 200 becomes 300, and grade S makes 420. With effect 55 and avgFlags[45]
        /// at 0, an avgFlags[20] of 2 doubles it to 840, while 0 or 1 leaves it. A member 20 or
        /// more levels above the average gets 0.
        /// </summary>
        private int culcExp(int lv)
        {
            float exp = 0f;
            float level = mobCon.avgLv - lv < -20 ? -20 : mobCon.avgLv - lv <= 20 ? mobCon.avgLv - lv : 20;
            float itemExp;
            float value = 0f;
            for (int i = 0; i < mobCon.monsterParty.killedLog.Count; i++)
            {
                value += mobCon.MonsterData[mobCon.monsterParty.killedLog[i].id].expRate * mobCon.monsterParty.killedLog[i].count;
            }
            exp = value * (1f + 0.05f * level);
            if (evalChr == "SS" || evalChr == "S")
            { exp *= 1.4f; }
            else if (evalChr == "A")
            { exp *= 1.2f; }
            itemExp = gameDatas.Instance.userData.PlayerPartyData.GetMstoneEffect(55);
            exp = (int)(exp * (1f + itemExp));
            exp = gameDatas.Instance.userData.GameData.avgFlags[20] != 0 && gameDatas.Instance.userData.GameData.avgFlags[20] != 1 ?
                (int)(exp * (1 + gameDatas.Instance.userData.GameData.avgFlags[45] / 100f) * gameDatas.Instance.userData.GameData.avgFlags[20]) :
                (int)(exp * (1 + gameDatas.Instance.userData.GameData.avgFlags[45] / 100f));

            return (int)exp;
        }

        /// <summary>
        /// Animates one slot. The counter text tweens to the gain across all experience segments,
        /// starting after i * 0.15 s. Then experience and trust segments alternate, each followed
        /// by a 0.5 s wait, which stays 0.5 s even when skip makes the tweens instant. When both
        /// lists are used up the slot is marked finished, and viewEnd turns true as soon as any
        /// slot finishes.
        /// </summary>
        IEnumerator expMover(expValuesList list1, expValuesList list2, int i, bool skip)
        {
            float offTime = 0.15f;
            float time = 0.5f;
            if (skip)
            {
                offTime = time = 0f;
            }
            iTween.ValueTo(gameObject, iTween.Hash("delay", (i * offTime), "time", (time * list1.ExpPerNext.Count), "from", (list1.ExpValuesNow), "to", (list1.ExpValuesGet), "onupdate", "UpDateAddValExp" + i));
            int count = 0;
            bool esc1 = false, esc2 = false;
            do
            {
                if (count < list1.ExpPerNext.Count)
                {
                    iTween.ValueTo(gameObject, iTween.Hash("delay", 0f, "time", time, "from", (list1.ExpPerNow[count]), "to", (list1.ExpPerNext[count]), "onupdate", "UpDateAddBarExp" + i));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    esc1 = true;
                }

                if (count < list2.ExpPerNext.Count)
                {
                    iTween.ValueTo(gameObject, iTween.Hash("delay", 0f, "time", time, "from", (list2.ExpPerNow[count]), "to", (list2.ExpPerNext[count]), "onupdate", "UpDateAddBarTrust" + i));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    esc2 = true;
                }
                count++;
            } while (!esc1 || !esc2);
            coroutineEnds[i] = true;
            viewEnd = true;
        }

        /// <summary>
        /// iTween onupdate takes a method name, and expMover builds that name from the slot number,
        /// so slots 0 to 5 each need their own wrapper here.
        /// </summary>
        void UpDateAddBarExp0(float r)
        {
            UpDateAddBarExp(r, 0, true);
        }

        void UpDateAddValExp0(int r)
        {
            UpDateAddValExp(r, 0, true);
        }
        void UpDateAddBarExp1(float r)
        {
            UpDateAddBarExp(r, 1, true);
        }

        void UpDateAddValExp1(int r)
        {
            UpDateAddValExp(r, 1, true);
        }
        void UpDateAddBarExp2(float r)
        {
            UpDateAddBarExp(r, 2, true);
        }

        void UpDateAddValExp2(int r)
        {
            UpDateAddValExp(r, 2, true);
        }
        void UpDateAddBarExp3(float r)
        {
            UpDateAddBarExp(r, 3, true);
        }

        void UpDateAddValExp3(int r)
        {
            UpDateAddValExp(r, 3, true);
        }
        void UpDateAddBarExp4(float r)
        {
            UpDateAddBarExp(r, 4, true);
        }

        void UpDateAddValExp4(int r)
        {
            UpDateAddValExp(r, 4, true);
        }
        void UpDateAddBarExp5(float r)
        {
            UpDateAddBarExp(r, 5, true);
        }

        void UpDateAddValExp5(int r)
        {
            UpDateAddValExp(r, 5, true);
        }

        /// <summary>
        /// Trust-bar wrappers, following the same pattern with sw set to false.
        /// </summary>
        void UpDateAddBarTrust0(float r)
        {
            UpDateAddBarExp(r, 0, false);
        }

        void UpDateAddValTrust0(int r)
        {
            UpDateAddValExp(r, 0, false);
        }
        void UpDateAddBarTrust1(float r)
        {
            UpDateAddBarExp(r, 1, false);
        }

        void UpDateAddValTrust1(int r)
        {
            UpDateAddValExp(r, 1, false);
        }
        void UpDateAddBarTrust2(float r)
        {
            UpDateAddBarExp(r, 2, false);
        }

        void UpDateAddValTrust2(int r)
        {
            UpDateAddValExp(r, 2, false);
        }
        void UpDateAddBarTrust3(float r)
        {
            UpDateAddBarExp(r, 3, false);
        }

        void UpDateAddValTrust3(int r)
        {
            UpDateAddValExp(r, 3, false);
        }
        void UpDateAddBarTrust4(float r)
        {
            UpDateAddBarExp(r, 4, false);
        }

        void UpDateAddValTrust4(int r)
        {
            UpDateAddValExp(r, 4, false);
        }
        void UpDateAddBarTrust5(float r)
        {
            UpDateAddBarExp(r, 5, false);
        }

        void UpDateAddValTrust5(int r)
        {
            UpDateAddValExp(r, 5, false);
        }

        /// <summary>
        /// Moves the slot's EXP or trust slider. When a value of 100 or more arrives, it plays the
        /// level-up or rank-up sound, shows the badge and raises the level or reliance level on
        /// mm.pp by one. Every segment for a crossed level ends at exactly 100, which is what makes
        /// this fire on each level-up.
        /// </summary>
        private void UpDateAddBarExp(float r, int i, bool sw)
        {
            string pat = !sw ? "Member/mem" + i + "/R-Bar" : "Member/mem" + i + "/EXP-Bar";
            string img = !sw ? "Member/mem" + i + "/RankUp!" : "Member/mem" + i + "/LevelUp!";
            string se = !sw ? "se/SE1000_button16" : "se/SE1000_button25";
            transform.FindChild(pat).gameObject.GetComponent<Slider>().value = r;
            if (transform.FindChild(pat).gameObject.GetComponent<Slider>().value >= 100)
            {
                sounds.PlaySound(string.Empty, se, 0f);
                transform.FindChild(img).gameObject.GetComponent<Image>().enabled = true;
                if (sw)
                {
                    resultMembers.Member[i].Lv.text = string.Format("<color=#EAA63FFF>Lv:</color>{0}", ++mm.pp[mm.pl.member[i]].level);
                }
                else
                {
                    resultMembers.Member[i].Trust.text = string.Format("<color=#EAA63FFF>Rank:</color>{0}", ++mm.pp[mm.pl.member[i]].reliance.level);
                }
            }
        }

        /// <summary>
        /// Only the experience counter has a text, so trust calls do nothing.
        /// </summary>
        private void UpDateAddValExp(int r, int i, bool sw)
        {
            if (sw) { transform.FindChild("Member/mem" + i + "/EXP-Text").gameObject.GetComponent<Text>().text = string.Format("<color=#EAA63FFF>Exp:</color>+{0}", r); }
        }

        /// <summary>
        /// Jumps the figures to their final values, shows every rank stamp at once and restarts the
        /// bars with no tween time. Gold and score are written here without the plus sign that the
        /// count-up uses.
        /// </summary>
        public void OnClickSkip()
        {
            transform.FindChild("ResultText/Round-Text").gameObject.GetComponent<Text>().text = round.ToString();
            transform.FindChild("ResultText/Destroy-Text").gameObject.GetComponent<Text>().text = destroy.ToString();
            transform.FindChild("ResultText/MaxDamage-Text").gameObject.GetComponent<Text>().text = maxDamage.ToString();
            transform.FindChild("ResultText/TotalDamage-Text ").gameObject.GetComponent<Text>().text = totalDamage.ToString();
            transform.FindChild("ResultText/Evaluation-Text").gameObject.GetComponent<Text>().text = evaluation.ToString();
            transform.FindChild("ResultText/Gold-Text").gameObject.GetComponent<Text>().text = totalGold.ToString();
            transform.FindChild("ResultText/Score-Text").gameObject.GetComponent<Text>().text = getScore.ToString();
            viewRound();
            viewDestroy();
            viewMax();
            viewTotal();
            viewEval();
            GetEXP(true);
        }

        /// <summary>
        /// Grants the result in a fixed order: experience through AddExp, then items unless the
        /// item box already took them, then gold and score. It then hides the member texts and
        /// stops the bar coroutines.
        /// </summary>
        public void OnResultViewEnd()
        {
            AddExp();
            gameDatas.Instance.userData.GameData.avgFlags[76] = 0;
            if (!deliverys)
            {
                // dropItemGets holds what DropCount moved aside; merging it back lets one loop add
                // every item.
                dropItems.AddRange(dropItemGets);
                if (dropItems.Count > 0)
                {
                    foreach (ItemDataSet item in dropItems)
                    {
                        int itemIndex = -1;
                        // Type 0 items are appended as separate entries, while other types add
                        // count[1] to an owned entry with the same index or are appended as new.
                        if (item.type == 0)
                        {
                            gameDatas.Instance.userData.userItem.Add(item);
                        }
                        else
                        {
                            if ((itemIndex = gameDatas.Instance.userData.userItem.FindIndex(a => a.index == item.index)) > -1)
                            {
                                gameDatas.Instance.userData.userItem[itemIndex].count[1] += item.count[1];
                            }
                            else
                            {
                                gameDatas.Instance.userData.userItem.Add(item);
                            }
                        }
                    }
                }
            }
            gameDatas.Instance.userData.GameData.AddGold(totalGold);
            gameDatas.Instance.userData.GameData.AddScore(getScore);
            for (int i = 0; i < 6; i++)
            {
                resultMembers.Member[i].Trust.enabled = false;
                resultMembers.Member[i].Lv.enabled = false;
                resultMembers.Member[i].EXP.enabled = false;
                if (barCoroutine[i] != null)
                {
                    StopCoroutine(barCoroutine[i]);
                }
            }
            animEnd = true;
        }
    }
}
