using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The dungeon of the quest "The Old Mine" (data/json/DGNMap, DGNAct). Floor dgn01 is a
/// corridor from the entrance (2,1) north to the stairs (2,9): a trap (2,2), a door (2,3), a
/// recovery point (2,4) with a harvest point west of it, a chest east of (2,5) holding the
/// Cellar Key and a mining point west of it, the door the key opens (2,6), a text event (2,7)
/// and a door whose switch is worked from (2,8). Floor dgn02: the stairs' landing (1,1), a story
/// event east of it (2,1), the floor map west of it (0,1), a torch and a jump pad (1,2), a portal
/// back to town (1,3), the jump's landing (1,4) and beyond it the point that clears the quest
/// (1,5); north of the map a lock and its unlock switch (0,2) and a boulder lever (0,3) before
/// (0,4), a survey point there. The
/// game's ui-mod.ini turns the arrow keys (RotateMovementKeys): Right walks north (+Z), Down east
/// (+X), Up west, Left south.
/// </summary>
public class DungeonTests
{
    const string Yes = "click dialogPrefab/dialogPanelBk/dialog_dialogPanel/dialog_yesButton";
    const string Dialog = "dialogPrefab/dialogPanelBk/dialog_dialogPanel/dialog_dialogText: ";
    const string Hp = "memberPanelSelecterPrefab/front0/Panel/Status/hpImage: HP ";
    const string Time = "DungeonCanvas/miniImage/TimeText: ";
    const string Log = "DungeonCanvas/informationLogLinePrefab/Lines/log0/Text: ";
    const string North = "hold RightArrow 0.3";
    const string East = "hold DownArrow 0.3";
    const string West = "hold UpArrow 0.3";
    const string South = "hold LeftArrow 0.3";

    /// <summary>
    /// New game, the prologue, the hub's quest screen: the quest is accepted, which leads into
    /// its dungeon; then the commands.
    /// </summary>
    static string[] Dungeon(params string[] then)
    {
        return Host.Hub([.. Host.ToDungeon, .. then]);
    }

    /// <summary>One step (or a turn, where the way is shut) and the pause after it.</summary>
    static string[] Step(string key, int n = 1)
    {
        return Enumerable.Repeat(new[] { key, "wait 1.5" }, n).SelectMany(x => x).ToArray();
    }

    /// <summary>A host whose HOME has .local/share, where the saves go.</summary>

    /// <summary>The user data of save slot n, read as the game reads it.</summary>
    static userDataSet Saved(Host host, int n)
    {
        string file = Directory.GetFiles(Path.Combine(host.Home, ".local", "share"), "userdata" + n + ".dat", SearchOption.AllDirectories).Single();
        var data = new gameDatasData();
        data.loadData(file);
        return data.GetPack<userDataSet>();
    }

    static string After(string output, string marker)
    {
        int i = output.IndexOf(marker);
        Assert.True(i >= 0, "missing: " + marker + "\n" + output);
        return output.Substring(i + marker.Length);
    }

    [Fact]
    public void AcceptedQuestEntersTheFloorWhereKeysTurnAndWalkTheGrid()
    {
        using var host = new Host();
        string[] walk = new[] { "dump" }.Concat(Step(South)).Concat(new[] { "dump" }).Concat(Step(North, 2))
            .Concat(new[] { "dump" }).Concat(Host.QuickSave).ToArray();
        string output = host.Run(Dungeon(walk));
        string dungeon = After(output, "scene: DungeonMain");
        Assert.Contains("scene: dgn01", dungeon);
        // South is shut at the entrance: a turn only, no step, no time passes.
        string turned = After(After(dungeon, Time + "06:00"), Time);
        Assert.StartsWith("06:00", turned);
        // Each step is a turn of five minutes.
        Assert.StartsWith("06:10", After(turned, Time));

        userDataSet save = Saved(host, 0);
        DungeonSaveLoad dungeonSave = save.dungeonSaveLoad;
        NTActPlayerInit at = dungeonSave.dc.actPlayerInit[0].l[0];
        Assert.Equal((2, 3), (at.data.startPosition.xz.x, at.data.startPosition.xz.z));
        Assert.Equal(1, at.data.startDir);
        // The minimap marks the cells walked, not the ones ahead.
        bool[] seen = dungeonSave.dc.allMiniMap[0].f;
        Assert.True(seen[2 * 50 + 1] && seen[2 * 50 + 2] && seen[2 * 50 + 3]);
        Assert.False(seen[2 * 50 + 4]);
        // The floor is lit by the time of day (light level 100 and up follows the turn count).
        Assert.Equal(100, dungeonSave.dc.CurrentDirLight);
        Assert.Equal(2, save.GameData.turn.count);
    }

    /// <summary>The walk from the entrance to the stairs, through every action of the first floor.</summary>
    static string[] FirstFloor(params string[] then)
    {
        var s = new List<string> { "dump" };
        s.AddRange(Step(North));                    // the trap
        s.Add("dump");
        s.AddRange(Step(North, 2));                 // the door opens; the recovery point
        s.Add("dump");
        s.AddRange(Step(North));
        s.AddRange(new[] { East, "wait 6", "dump" }); // the chest: the key
        s.AddRange(Step(West));
        s.AddRange(Step(North, 2));                 // the key opens the locked door; the text event
        s.AddRange(new[] { "wait 1", "dump", "key Return", "wait 1" });
        s.AddRange(Step(North));
        s.AddRange(new[] { "hold Space 1", "wait 2" }); // the switch opens the last door
        s.AddRange(new[] { North, "wait 5" });      // the stairs
        s.AddRange(then);
        return s.ToArray();
    }

    [Fact]
    public void FloorActionsTrapDoorsRecoveryChestKeyEventSwitchAndStairs()
    {
        using var host = new Host();
        string output = After(host.Run(Dungeon(FirstFloor("dump"))), "scene: dgn01");
        string trapped = After(After(output, Hp + "100/100"), Hp);
        Assert.StartsWith("90/100", trapped);
        string healed = After(trapped, Hp);
        Assert.StartsWith("100/100", healed);
        string chest = After(healed, Log + "Obtained 1 Cellar Key");
        Assert.Contains(Log + "Used 1 Cellar Key", chest);
        string text = After(chest, "textView_backText: Scratched on the wall: the stairs lie beyond the switch door.");
        Assert.Contains("scene: dgn02", text);
    }

    [Fact]
    public void PortalReturnsToTownAndTheFloorKeepsItsStateForTheNextVisit()
    {
        using var host = new Host();
        var then = new List<string>();
        then.AddRange(Step(North, 2));              // to the portal of the second floor
        then.AddRange(new[] { "wait 1", "dump", Yes, "wait 8", "dump" });
        then.AddRange(new[] { "click TopCanvas/SideMenuPanel/ButtonPanel/Top/dungeon_Button", "wait 8", "dump" });
        then.AddRange(Step(North));
        then.Add("dump");
        string output = host.Run(Dungeon(FirstFloor(then.ToArray())));
        string town = After(After(output, "scene: dgn02"), Dialog + "Return to town?");
        string again = After(After(town, "scene: top"), "scene: DungeonMain");
        // Back at the entrance (town healed the party); the spent trap stays spent.
        Assert.StartsWith("100/100", After(again, Hp));
        string stepped = After(After(again, Time + "07:00"), Time);
        Assert.StartsWith("07:05", stepped);
        Assert.DoesNotContain("90/100", again);
    }

    /// <summary>The (HP of the first member, time) pairs the dungeon's dumps show, in order.</summary>
    static List<(string hp, string time)> Status(string output)
    {
        var list = new List<(string, string)>();
        string hp = null;
        foreach (string line in output.Split('\n'))
        {
            if (line.Contains(Hp))
            {
                hp = line.Substring(line.IndexOf(Hp) + Hp.Length);
            }
            else if (line.StartsWith(Time))
            {
                list.Add((hp, line.Substring(Time.Length)));
            }
        }
        return list;
    }

    [Fact]
    public void QuickLoadBringsBackTheSavedFloor()
    {
        using var host = new Host();
        var then = new List<string>();
        then.AddRange(Step(North, 2));              // the trap; the door opens
        then.AddRange(Host.QuickSave);
        then.AddRange(Step(North));                 // the recovery point
        then.Add("dump");
        then.AddRange(Host.QuickLoad);
        then.Add("dump");
        then.AddRange(Step(North));                 // through the open door
        then.Add("dump");
        string output = host.Run(Dungeon(then.ToArray()));
        Assert.Contains("scene: DungeonMain", After(output, "scene: DungeonMain"));
        Assert.Equal(new[] { ("100/100", "06:15"), ("90/100", "06:10"), ("100/100", "06:15") }, Status(output));
    }

    [Fact]
    public void OneF1PressOnTheFloorAsksForTheQuickSave()
    {
        using var host = new Host();
        string output = host.Run(Dungeon("key F1", "wait 2", "dump"));
        Assert.Contains(Dialog + "Would you like to quicksave?", After(output, "scene: dgn01"));
    }

    [Fact]
    public void LockedDoorWithoutTheKeyStaysShut()
    {
        using var host = new Host();
        var then = new List<string>();
        then.AddRange(Step(North, 5));              // past the chest, up to the locked door
        then.Add("dump");
        then.AddRange(Step(North, 2));
        then.Add("dump");
        string output = host.Run(Dungeon(then.ToArray()));
        var status = Status(output);
        Assert.Equal(("100/100", "06:25"), status[status.Count - 2]);
        Assert.Equal(("100/100", "06:25"), status[status.Count - 1]);
        Assert.DoesNotContain("Cellar Key", output);
    }

    [Fact]
    public void ClickedCellIsReachedByTheRouteAroundTheWall()
    {
        // The camera looks at the player from 20 units, 60 degrees down, turned 45 (60 degree
        // view, 1280x720): one cell east and one north lie 132.3 pixels right of the player. From
        // (2,4) the chest's cell (3,5) is one east and one north, with no way through (3,4): the
        // route the mouse points out turns at (2,5).
        using var host = new Host();
        var then = new List<string>();
        then.AddRange(Step(North, 3));
        then.AddRange(new[] { "mouse 772.3 360", "wait 1", "press 0.3", "wait 6", "dump" });
        string output = host.Run(Dungeon(then.ToArray()));
        var status = Status(output);
        Assert.Equal("06:25", status[status.Count - 1].time);
        Assert.Contains(Log + "Obtained 1 Cellar Key", output);
    }

    [Fact]
    public void StorySceneOfAMapEventReturnsToTheSameFloor()
    {
        using var host = new Host();
        string output = host.Run(Dungeon(FirstFloor(East, "wait 6", "dump",
            "click avgPlayer/UiControl/CanvasUIHandler/LockPanel", "wait 1", "key Return", "wait 8", "dump")));
        string story = After(After(output, "scene: dgn02"), "scene: avgScene");
        string back = After(After(story, "A cold wind rises from the shaft."), "scene: DungeonMain");
        // The floor and the time the party left the floor with, not the quest's entrance.
        Assert.StartsWith("\nscene: dgn02", back);
        Assert.Equal("06:55", Status(back).Single().time);
    }

    [Fact]
    public void SecondFloorSearchFindsTheFloorMapAndTheTorchStaysLit()
    {
        using var host = new Host();
        var then = new List<string>();
        then.AddRange(Step(West));                  // the search point beside the landing
        then.AddRange(new[] { "hold Space 1", "wait 4", "dump" });
        then.AddRange(Step(East));
        then.AddRange(Step(North));                 // past the torch
        then.AddRange(Host.QuickSave);
        string output = host.Run(Dungeon(FirstFloor(then.ToArray())));
        Assert.Contains(Log + "Obtained floor map", After(output, "scene: dgn02"));

        DungeonSaveLoad save = Saved(host, 0).dungeonSaveLoad;
        Assert.Equal(1, save.dc.currentMapNo);
        Assert.True(save.dc.actLight[1].l[0].data.lightingFlg);
        Assert.True(save.dc.actSearch[1].l[0].data.endFlg);
        // The second floor has a fixed light level (under 100: not the time of day).
        Assert.Equal(20, save.dc.CurrentDirLight);
    }

    [Fact]
    public void JumpCarriesThePartyOverThePortal()
    {
        // From (1,2) the action key jumps two cells north to (1,4), two turns; the portal (1,3)
        // is then behind: one step south reaches it.
        using var host = new Host();
        var then = new List<string>();
        then.AddRange(Step(North));
        then.AddRange(new[] { "dump", "hold Space 1", "wait 3", "dump" });
        then.AddRange(Step(South));
        then.Add("dump");
        string output = After(host.Run(Dungeon(FirstFloor(then.ToArray()))), "scene: dgn02");
        Assert.Equal(new[] { "06:55", "07:05", "07:10" }, Status(output).Select(x => x.time));
        Assert.Contains(Dialog + "Return to town?", output);
    }
    [Fact]
    public void LockBarsTheWayTheUnlockSwitchOpensItAndTheLeverMovesTheBoulder()
    {
        // North of the map's cell (0,1): stepping on (0,2) locks (0,3); the switch there, worked
        // facing north, unlocks it; the lever on (0,3) lifts the boulder off (0,4), where the
        // action key works the survey point (eventType 2, the floor's survey drop list).
        using var host = new Host();
        var then = new List<string>();
        then.AddRange(Step(West));
        then.AddRange(Step(North));
        then.Add("dump");
        then.AddRange(Step(North));                 // locked: no step
        then.Add("dump");
        then.AddRange(new[] { "hold Space 1", "wait 1" });
        then.AddRange(Step(North));
        then.Add("dump");
        then.AddRange(Step(North));                 // the boulder: no step
        then.Add("dump");
        then.AddRange(new[] { "hold Space 1", "wait 1" });
        then.AddRange(Step(North));
        then.Add("dump");
        then.AddRange(new[] { "hold Space 1", "wait 4", "dump" });  // the survey point under the boulder
        then.AddRange(Host.QuickSave);
        string output = After(host.Run(Dungeon(FirstFloor(then.ToArray()))), "scene: dgn02");
        Assert.Equal(new[] { "07:00", "07:00", "07:05", "07:05", "07:10", "07:10" }, Status(output).Select(x => x.time));
        Assert.Contains(Log + "Obtained 1 Iron Ore", output);

        DungeonSaveLoad save = Saved(host, 0).dungeonSaveLoad;
        NTActPlayerInit at = save.dc.actPlayerInit[1].l[0];
        Assert.Equal((0, 4), (at.data.startPosition.xz.x, at.data.startPosition.xz.z));
        Assert.True(save.dc.actLock[1].l[0].data.endFlg);
        Assert.True(save.dc.actUnlock[1].l[0].data.endFlg);
        Assert.False(save.dc.actMoveLock[1].l[0].data.lockFlg);
        Assert.True(save.dc.actSearch[1].l[1].data.endFlg);
    }

    [Fact]
    public void AfterABattleTheStairsLeadOnAndTheClearPointPaysTheQuest()
    {
        // East of the entrance a random battle, won; then the walk to the stairs, on the second
        // floor the jump and a step north onto the clear point.
        using var host = new Host();
        var s = new List<string>(Host.ToHub);
        s.AddRange(Host.ToDungeon);
        s.AddRange(new[] { East, "wait 6", "click BattleSystem/BattleMenu/Command/Auto", "wait 120", "dump",
            "click BattleSystem/resultBG", "wait 8" });
        s.AddRange(Step(West));
        var then = new List<string>(Step(North)) { "hold Space 1", "wait 3" };
        then.AddRange(Step(North));
        then.AddRange(new[] { "wait 1", "dump", Yes, "wait 8", "dump",
            "click TopCanvas/SideMenuPanel/ButtonPanel/Town/quest_Button", "wait 3", "dump", "quit" });
        s.AddRange(FirstFloor(then.ToArray()));
        string output = host.Run(s.ToArray());
        Assert.DoesNotContain("Exception", output);
        string floor2 = After(output, "scene: dgn02");
        string town = After(After(floor2, Dialog + "Clear quest and return to town?"), "scene: top");
        // The reward: the quest's 500 gold on top of the battle's gold (a new game has none).
        int won = int.Parse(After(output, "ResultText/Gold-Text: +").Split('\n')[0]);
        Assert.StartsWith(won + 500 + "\n", After(town, "TopCanvas/SideMenuPanel/Datas/Gold: Gold "));
        // The quest is cleared and no longer under way.
        string quest = After(town, "scene: quest");
        Assert.Contains("QuestCanvas/Panel/ClearText: Cleared", quest);
        Assert.DoesNotContain("QuestCanvas/Panel/NowText", quest);
    }

    [Fact]
    public void HarvestAndMiningPointsGiveTheItemsOfTheirDropLists()
    {
        using var host = new Host();
        var then = new List<string>();
        then.AddRange(Step(North, 3));
        then.AddRange(Step(West));                  // the harvest point
        then.AddRange(new[] { "hold Space 1", "wait 4", "dump" });
        then.AddRange(Step(East));
        then.AddRange(Step(North));
        then.AddRange(Step(West));                  // the mining point
        then.AddRange(new[] { "hold Space 1", "wait 4", "dump" });
        then.AddRange(Host.QuickSave);
        string output = host.Run(Dungeon(then.ToArray()));
        Assert.Contains(Log + "Obtained 1 Magic Ore", After(output, Log + "Obtained 1 Vegetables"));
        userDataSet save = Saved(host, 0);
        Assert.Contains(save.userItem, i => i.name == "Vegetables");
        Assert.Contains(save.userItem, i => i.name == "Magic Ore");
        Assert.True(save.dungeonSaveLoad.dc.actSearch[0].l.All(a => a.data.endFlg));
    }

    [Fact]
    public void HarvestedPointHasNoEncountersAfterTheFloorIsLoadedAgain()
    {
        // (1,4) never had encounters; once harvested, the quick load turns its encounters back
        // on, which must leave it without any (the floor's list 0 meets a battle on every step).
        using var host = new Host();
        var then = new List<string>();
        then.AddRange(Step(North, 3));
        then.AddRange(Step(West));
        then.AddRange(new[] { "hold Space 1", "wait 4", "dump" });
        then.AddRange(Host.QuickSave);
        then.AddRange(Host.QuickLoad);
        then.AddRange(Step(East));
        then.AddRange(Step(West));
        then.AddRange(new[] { "wait 3", "dump" });
        string output = After(host.Run(Dungeon(then.ToArray())), Log + "Obtained 1 Vegetables");
        Assert.Equal("06:30", Status(output).Last().time);
        Assert.DoesNotContain("scene: BattleCalcMain", output);
    }

    [Fact]
    public void WanderingSymbolTakesItsFirstStepFromItsOwnCell()
    {
        // The slime made a wanderer whose area, where the party's steps also set it going, is
        // (1,2)-(2,3). Its first random step, the one way out of (1,2), east, is taken on the
        // party's second step in the area.
        using var host = new Host();
        string act = Path.Combine(host.Data, "json", "DGNAct", "act01.json");
        string area = "{\"start\":\"1,2\",\"end\":\"2,3\"}";
        File.WriteAllText(act, File.ReadAllText(act).Replace("\"enemyType\":900", "\"enemyType\":2")
            .Replace("\"moveArea\":[{\"start\":\"1,2\",\"end\":\"1,2\"}]", "\"moveArea\":[" + area + "],\"checkAreaStart\":" + area));
        host.Run(Dungeon([.. Step(North, 2), .. Host.QuickSave]));
        NTPositionXZ at = Saved(host, 0).dungeonSaveLoad.dc.actSymbolEncount[0].l[0].data.targetPosition.xz;
        Assert.Equal((2, 2), (at.x, at.z));
    }
}
