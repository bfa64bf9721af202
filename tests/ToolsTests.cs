using Xunit;

/// <summary>
/// The developers' test tools, reached from the title's Debug button (node "debug", scene
/// "debugMenu").
/// </summary>
public class ToolsTests
{
    static string Run(params string[] commands)
    {
        using var host = new Host();
        return host.Run(Host.Script(["wait 5", "click TitleCanvas/Title_Panel/UiPanel/Debug", "wait 3"], commands));
    }

    [Fact]
    public void BattleLauncherStartsTheChosenPartyAndTheDebugWindowExitsToIt()
    {
        string output = Run(
            "click DebugMenu/Buttons/BattleTest", "wait 2", "click TestMenu/Buttons/Level", "dump",
            "click TestMenu/DunList/Items/Item1", "click TestMenu/Buttons/DungeonSelect", "wait 0.2", "dump",
            "click TestMenu/Buttons/Start", "wait 2",
            // A display test (monsters heal, the party's first member takes damage) hides the
            // debug window: it takes no clicks until it comes back after 30 seconds.
            "click BattleSystem/debugWindow/Tools/EnemyHeal", "click BattleSystem/debugWindow/Tools/Exit", "wait 1", "dump",
            "wait 30", "click BattleSystem/debugWindow/Tools/Exit", "wait 1");
        Assert.Contains("scene: debugMenu", output);
        Assert.Contains("TestMenu/Message: キャラクターレベルを 1 に変更", output);
        Assert.Contains("TestMenu/DunList/Items/Item1: 1:02 Training", output);
        Assert.Contains("TestMenu/MobList/Selected: (2)02 Training", output);
        Assert.Contains("0. [ID.000] Slime × 1", output);
        int battle = output.IndexOf("scene: BattleCalcMain");
        Assert.True(battle > 0, output);
        int hidden = output.IndexOf("BattleSystem/debugWindow/Tools/Exit/Text: Exit", battle);
        Assert.True(hidden > 0, output);
        Assert.Matches(@"status/memberPanelPrefab/front0/Panel/Status/hpImage/Text: [1-9]\d?/100", output.Substring(hidden));
        // DebugWindow.exit goes back to the launcher, once the window shows again.
        Assert.Contains("scene: testMenu", output.Substring(hidden));
    }

    [Fact]
    public void BattleLaunchersItemsAndEquipmentAreMadeAndTheNextBattleShowsThem()
    {
        // Items: three each of Health Potion, Mana Potion, Revival Cherry and Bomb; Equip: a set
        // of named gear made and worn by each of the fourteen members, the set before it going
        // to the box. Three sets fill the box, so the battle's drops open the temp box beside it.
        string output = Run(
            "click DebugMenu/Buttons/BattleTest", "wait 2", "click TestMenu/Buttons/CreateItem",
            "click TestMenu/Buttons/Equip", "wait 2", "click TestMenu/Buttons/Equip", "wait 2", "click TestMenu/Buttons/Equip", "wait 2", "dump",
            "click TestMenu/DunList/Items/Item1", "click TestMenu/Buttons/DungeonSelect", "wait 0.2",
            "click TestMenu/Buttons/Start", "wait 2", "click BattleSystem/BattleMenu/Command/Auto", "wait 40", "dump");
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("TestMenu/Message: 装備のセットアップが終了しました。", output);
        // The full guild box draws the launcher's gear.
        const string Box = "BattleSystem/resultBG/TMC/ItemPanelGuild/";
        Assert.Contains(Box + "Cnt: 135/135", output);
        Assert.Contains(Box + "ItemBox/item21/Panel/TextRank: R1", output);
    }

    [Fact]
    public void CutinMiniSlidesInAndOut()
    {
        // The panel shows a random skill's name (blank slots of the skill table show none).
        string output = Run(
            "click DebugMenu/Buttons/BattleTest", "wait 1",
            "click TestMenu/Buttons/Cutin", "wait 0.5", "click TestMenu/Buttons/Cutin", "wait 0.5", "dump");
        Assert.Contains("TestMenu/Buttons/Cutin/Text: Cut-in", output);
    }

    [Fact]
    public void DungeonMenuPicksAQuestAndEntersTheDungeon()
    {
        string output = Run(
            "click DebugMenu/Buttons/DungeonTest", "wait 1", "dump",
            "click DungeonMenu/QuestList/Items/Item0", "dump", "click DungeonMenu/Start", "wait 2");
        Assert.Contains("DungeonMenu/Title/Text1: Test Dungeon", output);
        Assert.Contains("DungeonMenu/Title/Text2: Steps Taken: ", output);
        // Only quests with floors are listed, as "row:(quest index) name".
        Assert.Matches(@"DungeonMenu/QuestList/Selected: 0:\(\d+\) \S", output);
        Assert.DoesNotContain("(unused 1)", output);
        Assert.Contains("scene: DungeonMain", output);
    }

    [Fact]
    public void DungeonMenusDebugLevelMakesTheEncounterThePlaceholderBattle()
    {
        // The quest picker sets debug level 4: a random encounter of the floor (The Old Mine's
        // dgn01, east of the entrance: a turn and a step) loads BTLScene, whose DmyBtl wins after
        // a second.
        string output = Run(
            "click DebugMenu/Buttons/DungeonTest", "wait 1", "click DungeonMenu/QuestList/Items/Item1", "dump",
            "click DungeonMenu/Start", "wait 4",
            "hold DownArrow 0.3", "wait 1.5", "hold DownArrow 0.3", "wait 6", "dump");
        Assert.Matches(@"DungeonMenu/QuestList/Selected: 1:\(\d+\) The Old Mine", output);
        int battle = output.IndexOf("scene: BTLScene");
        Assert.True(battle > 0, output);
        Assert.DoesNotContain("scene: BattleCalcMain", output);
        // Back on the floor (shown again, not loaded anew), with the party shown again.
        string after = output.Substring(battle);
        Assert.DoesNotContain("scene: dgn01", after);
        Assert.Contains("memberPanelSelecterPrefab/front0/Panel/Status/TextName: ", after);
    }

    [Fact]
    public void TextViewTestShowsBuiltAndFilePages()
    {
        string output = Run(
            "click DebugMenu/Buttons/TextTest", "wait 1",
            "click TextViewTest/Test1", "dump",
            "click TextViewTest/textView", "click TextViewTest/textView", "click TextViewTest/Test2", "dump",
            "click TextViewTest/textView", "dump");
        const string text = "TextViewTest/textView/textView_backPanel/textView_backText: ";
        Assert.Contains(text + "Test message;Looks something like this;", output);
        Assert.Contains(text + "Text view test page 1", output);
        Assert.Contains(text + "Text view test page 2", output);
    }
}
