using System.Collections.Generic;
using Xunit;

/// <summary>
/// The battle (BattleCalcMain). The encounters: new game, the prologue, the hub's quest
/// screen, the accepted quest's floor dgn01, where the cells beside the entrance (2,1) hold the
/// random encounters of the floor (east: list 0, the slimes; west: list 1, the ogres); BTLControl
/// loads the battle over the floor. The other battles start from the title's Debug button
/// through the game's own battle launcher (BattleController: dungeon entry, party, Start).
/// Parties (MonsterPartyDataSet1): entry 0 = "00 Slimes" (0) and "00 Ogres" (1), entry 1 =
/// "02 Training" (one slime), entry 3 = "04 Snails" (one snail: 5000 HP, 1 power).
/// </summary>
public class BattleTests
{
    const string Menu = "click BattleSystem/BattleMenu/Command/";
    const string Result = "BattleSystem/resultBG/";

    static List<string> Launch(int entry, int party)
    {
        return new List<string>
        {
            "wait 5", "click TitleCanvas/Title_Panel/UiPanel/Debug", "wait 3",
            "click DebugMenu/Buttons/BattleTest", "wait 2",
            "click TestMenu/DunList/Items/Item" + entry, "click TestMenu/Buttons/DungeonSelect", "wait 0.2",
            "click TestMenu/MobList/Items/Item" + party, "click TestMenu/Buttons/Start", "wait 2",
        };
    }

    /// <summary>New game to the first floor of the accepted quest, then a turn and a step (key).</summary>
    static List<string> Encounter(string key)
    {
        var s = new List<string>(Host.ToHub);
        s.AddRange(Host.ToDungeon);
        s.AddRange(new[] { "hold " + key + " 0.3", "wait 1.5", "hold " + key + " 0.3", "wait 6" });
        return s;
    }

    static string After(string output, string marker)
    {
        int i = output.IndexOf(marker);
        Assert.True(i >= 0, "missing: " + marker + "\n" + output);
        return output.Substring(i + marker.Length);
    }

    [Fact]
    public void AnEncounterOnTheFloorIsFoughtAndTheWinReturnsToTheFloor()
    {
        // The arrow keys are turned by the game's ui-mod.ini: Down walks east.
        // The UI mod's cancel key reaches the battle over the floor: three commands are left, the
        // round waits.
        string output = Run(Encounter("DownArrow"), Menu + "Attack", "key Backspace", Menu + "Attack", Menu + "Attack",
            Menu + "Attack", "wait 9", "dump", Menu + "Auto", "wait 120", "dump", "click BattleSystem/resultBG", "wait 8", "dump");
        string battle = After(After(output, "scene: dgn01"), "scene: BattleCalcMain");
        Assert.DoesNotContain("Round-Text", battle.Split("DungeonCanvas/miniImage/TimeText")[1]);
        string result = After(battle, Result + "ResultText/Destroy-Text: 3");
        Assert.Contains(Result + "ResultText/Gold-Text: +42", result);
        // Closing the result ends the battle: the floor shown again (not loaded anew), the battle
        // gone, the levels won.
        Assert.DoesNotContain("scene: dgn01", result);
        string back = After(result, "\nDungeonCanvas/");
        Assert.DoesNotContain("BattleSystem/", back);
        Assert.Contains("DungeonCanvas/statusCanvasDungeon/memberPanelSelecterPrefab/front0/Panel/Status/TextLevel: 2", back);
    }

    [Fact]
    public void TheSymbolOnTheFloorIsFoughtAndTheWinRemovesIt()
    {
        // North onto the trap (2,2), a turn west and a step into the slime standing on (1,2).
        List<string> script = Encounter("UpArrow");
        script.InsertRange(script.Count - 4, new[] { "hold RightArrow 0.3", "wait 1.5" });
        script.AddRange(new[] { Menu + "Auto", "wait 60", "dump", "click BattleSystem/resultBG", "wait 8",
            "key F1", "wait 0.05", "key F1", "wait 2", "click dialogPrefab/dialogPanelBk/dialog_dialogPanel/dialog_yesButton", "wait 2",
            "hold DownArrow 0.3", "wait 1.5", "hold DownArrow 0.3", "wait 3", "dump", "quit" });
        using var host = new Host();
        string output = host.Run(script.ToArray());
        string battle = After(After(output, "scene: dgn01"), "scene: BattleCalcMain");
        Assert.Contains(Result + "ResultText/Destroy-Text: 1", battle);
        // Back on the floor, the party walks off the cell: no battle again (the played trap's
        // cell keeps no random encounters).
        string back = After(After(battle, Result), "\nDungeonCanvas/");
        Assert.DoesNotContain("scene: BattleCalcMain", back);
        const string Clock = "DungeonCanvas/miniImage/TimeText: ";
        Assert.NotEqual(After(battle, Clock).Substring(0, 5), After(back, Clock).Substring(0, 5));
        // The quick save on the floor after the win: the symbol's action is over.
        string file = System.IO.Directory.GetFiles(System.IO.Path.Combine(host.Home, ".local", "share"), "userdata0.dat", System.IO.SearchOption.AllDirectories)[0];
        var data = new gameDatasData();
        data.loadData(file);
        DungeonSaveLoad saved = data.GetPack<userDataSet>().dungeonSaveLoad;
        Assert.True(saved.dc.actSymbolEncount[0].l[0].data.endFlg);
        // The party stands on the symbol's cell (an escape would have stepped back).
        NTPosition at = saved.dc.actPlayerInit[0].l[0].data.startPosition;
        Assert.Equal((1, 2), (at.xz.x, at.xz.z));
    }

    [Fact]
    public void SkillsRaisedOnThePartyScreenAreUsedAndThePoisonKillsAtTheRoundsEnd()
    {
        // In the hub Berta raises First Aid and Cain Venom (level 0 to 1), each put on palette slot 0.
        const string Skills = "statusCanvas/SkillEditPanelPrefab/";
        var script = new List<string>(Host.ToHub);
        foreach (var (member, skill) in new[] { ("front1", "skill2"), ("front2", "skill3") })
        {
            script.AddRange(new[] { "click statusCanvas/memberPanelPrefab/" + member, "wait 1.5", "click statusCanvas/unitStatusPanelPrefab/sklButton",
                "wait 0.5", "click " + Skills + "Panel/" + skill, "wait 0.2", "click " + Skills + "upButton", "click " + Skills + "applyButton", "wait 0.2",
                "drag " + Skills + "Panel/" + skill + " " + Skills + "SkillPanel/itemPanel/pskill0", "wait 0.2", "click " + Skills + "CloseButton", "wait 1" });
        }
        script.AddRange(Host.ToDungeon);
        // East of the entrance, the slimes: Skill 1 for Berta and Cain, the others guard.
        string output = Run(script, "hold DownArrow 0.3", "wait 1.5", "hold DownArrow 0.3", "wait 6",
            Menu + "Guard", Menu + "Skill0", Menu + "Skill0", Menu + "Guard", "wait 12", "dump", Menu + "Auto", "wait 120", "dump");
        string battle = After(output, "scene: BattleCalcMain");
        // Both skills ran: First Aid costs 5 MP and 1 a level, Venom 4 and 1.
        Assert.Contains("front1/Panel/Status/mpImage/Text: 29/35", battle);
        Assert.Contains("front2/Panel/Status/mpImage/Text: 35/40", battle);
        // The poison (power 100: twice that and 2% of the 120 HP a round) is the fight's largest
        // damage, the attacks stay under their damage limit.
        Assert.Contains(Result + "ResultText/MaxDamage-Text: 202", battle);
        Assert.Contains(Result + "ResultText/Destroy-Text: 3", battle);
    }

    [Fact]
    public void PlayedLongEnoughTheLimitGaugeGivesAPoint()
    {
        // The snail (5000 HP) lasts: the party's hits fill the gauge (5 a hit, 2 a hit taken),
        // full in the fifth round; the full gauge gives a limit point and a three-round break.
        string output = Run(Launch(3, 0), Menu + "Auto", "wait 45", "dump", "wait 45", "dump");
        string[] dumps = output.Split("BattleSystem/debugWindow/Tools/EnemyOne");
        Assert.Contains("LimitGauge/LimitPoint-Text: 0/3", dumps[1]);
        Assert.Contains("LimitGauge/LimitPoint-Text: 1/3", dumps[2]);
    }

    [Fact]
    public void LosingAnEncounterEndsTheGameAtTheTitle()
    {
        // Up walks west, to the ogres.
        string output = Run(Encounter("UpArrow"), Menu + "Auto", "wait 60");
        string battle = After(After(output, "scene: dgn01"), "scene: BattleCalcMain");
        Assert.Contains("scene: title2scene", After(battle, "scene: RootManagerEnd"));
    }

    static string Run(List<string> script, params string[] commands)
    {
        using var host = new Host();
        return host.Run(Host.Script(script, commands));
    }

    [Fact]
    public void MenuCommandsThenAutoDefeatTheSlimes()
    {
        string output = Run(Launch(0, 0), "dump",
            Menu + "Attack", Menu + "Guard", Menu + "Attack", Menu + "Attack", "wait 9", "dump",
            Menu + "Auto", "wait 110", "dump");
        // While the first round's commands are entered the party's HP is shown, the result not.
        string first = After(output, "scene: BattleCalcMain");
        first = first.Substring(0, first.IndexOf(Menu.Substring(6) + "Auto"));
        Assert.Contains("memberPanelPrefab/front3/Panel/Status/hpImage/Text: 115/115", first);
        Assert.DoesNotContain(Result, first);
        // The first round's commands run: the three attackers chain up (assault chain bonus plate).
        Assert.Matches(@"memberPanelPrefab/front0/Panel/Status/hpImage/Text: \d+/100", output);
        Assert.Matches(@"BattleSystem/debugWindow/chainImage/Text: \+\d+%", output);
        Assert.Contains("BattleSystem/LimitGauge/Round-Text:   1", output);
        // Auto finishes the fight: all three slimes are down and the result screen counts them.
        Assert.Contains(Result + "ResultText/Destroy-Text: 3", output);
        Assert.Contains(Result + "ResultText/Gold-Text: +42", output);
    }

    [Fact]
    public void TheResultGivesExpLevelsGoldAndDropsAndClosesOnAClick()
    {
        string output = Run(Launch(0, 0),
            Menu + "Auto", "wait 120", "dump",
            "click BattleSystem/resultBG", "wait 1", "click BattleSystem/debugWindow/Tools/Exit", "wait 2",
            "click TestMenu/DunList/Items/Item1", "click TestMenu/Buttons/DungeonSelect", "wait 0.2",
            "click TestMenu/Buttons/Start", "wait 2", Menu + "Auto", "wait 40", "dump");
        // 3 slimes x 40 exp, times the evaluation bonus: past the 100 of level 2 for the living.
        Assert.Matches(@"Member/mem\d/EXP-Text: <color=#EAA63FFF>Exp:</color>\+1\d\d", output);
        Assert.Matches(@"Member/mem\d/Lv: <color=#EAA63FFF>Lv:</color>2", output);
        // Each slime drops its meat (rate 1000).
        Assert.Contains(Result + "DropItemPanel/drp0/Panel/TextCount/Text: 1", output);
        Assert.Contains(Result + "DropItemPanel/drp2/Panel/TextCount/Text: 1", output);
        // The click closed the result and handed out the gold: the next won battle shows it in the total.
        int second = output.LastIndexOf("scene: BattleCalcMain");
        Assert.Contains(Result + "ResultText/TotalGold-Text: 42", output.Substring(second));
    }

    [Fact]
    public void WithAFullBagTheDropsGoToTheTempBox()
    {
        // The launcher's Weapons button adds a set of equipment each time: past the bag's 135.
        List<string> script = Launch(0, 0);
        script.InsertRange(5, System.Linq.Enumerable.Repeat("click TestMenu/Buttons/Weapons", 25));
        string output = Run(script, Menu + "Auto", "wait 120", "dump",
            "click " + Result + "TMC/ItemTempPanel/DeleteAll", "wait 1", "click BattleSystem/resultBG", "wait 2", "dump");
        // The three meats (and the floor's drop, when its roll comes up) wait in the temp box
        // next to the (full) guild box.
        Assert.Matches("TMC/ItemTempPanel/Cnt: [34]/30", output);
        Assert.Contains(Result + "TMC/ItemTempPanel/ItemBox/temp2/Panel/TextCount: x1", output);
        Assert.Contains(Result + "TMC/ItemPanelGuild/Cnt: 135/135", output);
        // Discarding them closes the box, and then the result screen closes on a click.
        string after = output.Substring(output.LastIndexOf("BattleSystem/LimitGauge"));
        Assert.DoesNotContain("TMC/ItemTempPanel/Cnt", after);
    }

    [Fact]
    public void OneSlimeGivesTooLittleExpForLevelTwo()
    {
        string output = Run(Launch(1, 0), Menu + "Auto", "wait 50", "dump");
        Assert.Contains(Result + "ResultText/Destroy-Text: 1", output);
        // 40 exp (56 at the best evaluation) stays under the 100 that level 2 needs.
        Assert.Matches(@"Member/mem\d/EXP-Text: <color=#EAA63FFF>Exp:</color>\+[45]\d\r?\n", output);
        Assert.DoesNotMatch(@"Lv:</color>2", output);
    }

    [Fact]
    public void TheOgresDefeatThePartyAndNoResultIsShown()
    {
        string output = Run(Launch(0, 1), Menu + "Auto", "wait 60", "dump");
        string last = output.Substring(output.LastIndexOf("BattleSystem/LimitGauge"));
        Assert.Matches(@"front0/Panel/Status/hpImage/Text: 0/\d+", last);
        Assert.Matches(@"front3/Panel/Status/hpImage/Text: 0/\d+", last);
        Assert.DoesNotContain(Result, last);
    }

    [Fact]
    public void WithASwordPowerStrikeBlessAndWeakenRaiseTheHitUnderItsLimit()
    {
        // In the hub: the Short Sword bought (the armour sold for gold) and given to Alan; Power
        // Strike (Alan), Bless (Berta) and Weaken (Dora) raised to level 2, 2 and 1, on palette slot 0.
        const string Skills = "statusCanvas/SkillEditPanelPrefab/";
        var script = new List<string>(Host.ToHub);
        script.AddRange(new[] { "click TopCanvas/SideMenuPanel/ButtonPanel/Town/shop_Button", "wait 3",
            "click ShopCanvas/ItemPanelGuild/Tab/tab2", "wait 1", "click ShopCanvas/ItemPanelGuild/SellTab", "wait 1",
            "click dialogPrefab/dialogPanelBk/dialog_dialogPanel/dialog_yesButton", "wait 1",
            "click ShopCanvas/shop_Panel/ItemShopPanel/from0", "click ShopCanvas/shop_Panel/ItemShopPanel/from0", "wait 1",
            "click ShopCanvas/SideMenuPanel/ButtonPanel/Top/home_Button", "wait 3",
            "click statusCanvas/memberPanelPrefab/front0", "wait 1.5", "click statusCanvas/inventoryPanelPrefab/ItemPanel/Tab/Weapons", "wait 0.3",
            "drag statusCanvas/inventoryPanelPrefab/ItemPanel/itemPanel/inv0 statusCanvas/unitStatusPanelPrefab/dropImage", "wait 0.3" });
        foreach (var (member, ups) in new[] { ("front0", 2), ("front1", 2), ("front3", 1) })
        {
            script.AddRange(new[] { "click statusCanvas/memberPanelPrefab/" + member, "wait 1.5", "click statusCanvas/unitStatusPanelPrefab/sklButton",
                "wait 0.5", "click " + Skills + "Panel/skill3", "wait 0.2" });
            script.AddRange(System.Linq.Enumerable.Repeat("click " + Skills + "upButton", ups));
            script.AddRange(new[] { "click " + Skills + "applyButton", "wait 0.2",
                "drag " + Skills + "Panel/skill3 " + Skills + "SkillPanel/itemPanel/pskill0", "wait 0.2", "click " + Skills + "CloseButton", "wait 1" });
        }
        script.AddRange(Host.ToDungeon);
        // The slimes: Bless and Weaken in the first round, then Alan's Power Strike alone, four
        // times at most.
        script.AddRange(new[] { "hold DownArrow 0.3", "wait 1.5", "hold DownArrow 0.3", "wait 6",
            Menu + "Guard", Menu + "Skill0", Menu + "Guard", Menu + "Skill0", "wait 12" });
        for (int round = 0; round < 4; round++)
        {
            script.AddRange(new[] { Menu + "Skill0", Menu + "Guard", Menu + "Guard", Menu + "Guard", "wait 12" });
        }
        string output = Run(script, Menu + "Auto", "wait 60", "dump");
        string result = After(After(output, "scene: BattleCalcMain"), Result + "ResultText/MaxDamage-Text: ");
        // A plain hit with the sword (about 110, under 190 with a critical) stays under the
        // sword's limit of 300 (unarmed: 31); the strike under Bless goes well past the plain hit.
        Assert.True(int.Parse(result.Substring(0, result.IndexOf('\n'))) >= 200, result);
        // Bless (6 MP and 1 a level) shown spent, whatever the slimes bit in the same round.
        Assert.Contains("front1/Panel/Status/mpImage/Text: 27/35", output.Substring(output.LastIndexOf("BattleSystem/LimitGauge")));
    }

    [Fact]
    public void TheItemsMenuOffersTheBagsUsableItemsAndUsesThem()
    {
        // The launcher's Items button fills the bag; three members throw a bomb each, Dora guards.
        List<string> script = Launch(0, 0);
        script.Insert(5, "click TestMenu/Buttons/CreateItem");
        string output = Run(script, Menu + "Item", "dump", Menu + "Items/Bomb", Menu + "Items/Bomb", Menu + "Items/Bomb",
            Menu + "Guard", "wait 12", Menu + "Item", "dump");
        string[] dumps = output.Split(Menu.Substring(6) + "Item/Text: Items");
        foreach (string item in new[] { "Potion", "Cure-All Powder", "Revival Cherry", "Health Potion", "Mana Potion", "Bomb" })
        {
            Assert.Contains(Menu.Substring(6) + "Items/" + item + "/Text: " + item, dumps[0]);
        }
        // Opened again after the round: the three bombs are used up, the rest stay.
        Assert.DoesNotContain("Items/Bomb", dumps[1]);
        Assert.Contains("Items/Mana Potion/Text", dumps[1]);
    }

    [Fact]
    public void ALimitSkillTakesALimitPointAndTheUIModKeysEnterCommands()
    {
        // In the hub Alan's limit skill Blade Storm (10 MP) goes on palette slot 8; back at the title
        // the launcher gives a limit point and starts the slimes.
        const string Skills = "statusCanvas/SkillEditPanelPrefab/";
        var script = new List<string>(Host.ToHub) { "click statusCanvas/memberPanelPrefab/front0", "wait 1.5",
            "click statusCanvas/unitStatusPanelPrefab/sklButton", "wait 0.5", "drag " + Skills + "Panel/skill4 " + Skills + "SkillPanel/itemPanel/pskill8",
            "wait 0.2", "click " + Skills + "CloseButton", "wait 1", "click TopCanvas/SideMenuPanel/ButtonPanel/Systems/Option", "wait 1",
            "click Option/BackPanel/TitleButton", "wait 1", "click dialogPrefab/dialogPanelBk/dialog_dialogPanel/dialog_yesButton", "wait 1" };
        List<string> launch = Launch(0, 0);
        launch.Insert(5, "click TestMenu/Buttons/LimitPoint");
        script.AddRange(launch);
        // Round 1: F1 turns Alan to palette 1, where key 9 finds no skill; he and Berta attack the
        // first group, Right moves the target to the next (the lone slime) for the other two: no
        // three on one group, no assault chain.
        // Round 2: F1 twice, back to palette 0; a guard taken back (Backspace); key 9: Blade Storm.
        // Round 3: no point left, key 9 is refused, so the last member's command is still missing.
        string output = Run(script, "key F1", "key Alpha9", Menu + "Attack", Menu + "Attack", "key RightArrow", Menu + "Attack", Menu + "Attack", "wait 12", "dump",
            "key F1", "wait 0.05", "key F1", Menu + "Guard", "key Backspace", "key Alpha9", Menu + "Guard", Menu + "Guard", Menu + "Guard", "wait 12", "dump",
            "key Alpha9", Menu + "Guard", Menu + "Guard", Menu + "Guard", "wait 12", "dump");
        string[] rounds = output.Split("BattleSystem/LimitGauge/LimitPoint-Text: ");
        const string AlanMP = "front0/Panel/Status/mpImage/Text: ";
        Assert.StartsWith("1/3", rounds[1]);
        Assert.Contains(AlanMP + "30/30", rounds[1]);
        Assert.StartsWith("0/3", rounds[2]);
        Assert.Contains(AlanMP + "20/30", rounds[2]);
        Assert.Contains("Round-Text:   2", rounds[3]);
        Assert.DoesNotContain("chainImage/Text", output);
    }
}
