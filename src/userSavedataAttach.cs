using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Summary of a save shown on its slot without unpacking the whole save: date, play time, title,
/// the six front members and five value texts.
/// </summary>
[Serializable]
public class userSavedataAttach
{
    /// <summary>
    /// Play time in ticks.
    /// </summary>
    public long playTime;
    public string saveTime;
    public string name;
    /// <summary>
    /// Level and id of the members in slots 0 to 5; -1 for an empty slot.
    /// </summary>
    public int[] memberLevel;
    public int[] memberIds;
    /// <summary>
    /// 0 part, 1 mission, 2 difficulty, 3 money, 4 day and time.
    /// </summary>
    public string[] valueText;

    public userSavedataAttach()
    {
        playTime = 0;
        saveTime = string.Empty;
        name = string.Empty;
        memberLevel = new int[] { -1, -1, -1, -1, -1, -1 };
        memberIds = new int[] { -1, -1, -1, -1, -1, -1 };
        valueText = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    }

    /// <summary>
    /// Takes the summary from the current data. init marks the seed save of a new game, whose play
    /// time starts at zero.
    /// </summary>
    public void setData(gameDatas gd, bool init)
    {
        userDataSet ud = gd.userData;
        GameDataSet game = ud.GameData;

        playTime = init ? 0 : DateTime.Now.Ticks - gd.startPlayTimes.Ticks + gd.gamePlayTimes;
        saveTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
        name = gd.rootManagerSave.SaveName;

        List<int> member = ud.PlayerPartyData.member;
        for (int i = 0; i < 6; i++)
        {
            int id = i < member.Count ? member[i] : -1;
            memberIds[i] = id;
            memberLevel[i] = id > -1 ? (int)ud.CharaData[id].LEVELS : -1;
        }

        double[] tm = game.turn.GetTime();
        valueText[0] = gd.rootManagerSave.SaveSubName;
        valueText[1] = (game.questIndex > -1 && game.quests != null) ? game.quests.name : "-";
        valueText[2] = game.difficulty.ToString();
        valueText[3] = game.gold.ToString();
        valueText[4] = string.Format("Day {0} {1:00}:{2:00}", tm[0], tm[1], tm[2]);
    }
}
