/*
 * Scene start hooks that read the current node's sceneOptions and prepare shared data before a
 * scene runs. The adventure hook sets the script file and start label, the dungeon and battle
 * hooks make GameData.quests match questIndex, and the title hook picks the music. Each returns 0.
 */
using UnityEngine;
using RootManagers;

public class defaultRootClass : RootManagerEvent
 {
    public int onAvgStarter()
    {
        AvgSystem.avgDataControlUser avgDat = gameDatas.Instance.avgDataUser;

        // With no options the node's own Name is the script file; otherwise the first option is.
        if (m_node.sceneOptions.Count == 0)
            avgDat.filename = m_node.Name;
        else
            avgDat.filename = m_node.sceneOptions[0];

        // A second scene option is the label to start the script at.
        if (m_node.sceneOptions.Count > 1)
            avgDat.jumplabel = m_node.sceneOptions[1];

        avgDat.onLoaded = gameDatas.Instance.onLoaded;

        if (!gameDatas.Instance.onLoaded)
            avgDat.indexNum = 0;

        return 0;
    }

    public int onDgnStarter()
    {
        GameDataSet gameData = gameDatas.Instance.userData.GameData;
        QuestDataSet quests;

        if (m_node.sceneOptions != null && m_node.sceneOptions.Count>0 && m_node.sceneOptions[0] != string.Empty)
        {
            // The option is parsed as an int and used as a position in the cached quest list; a
            // non-numeric option makes int.Parse throw. questIndex then takes that quest's id.
            int id = int.Parse(m_node.sceneOptions[0]);
            if ((quests = gameDatas.loadDataSetDynamicCached<QuestDataSet>()[id]) != null)
            {
                gameData.quests.Set(quests);
                gameData.questIndex = quests.id;
            }
        }
        else
        {
            // Reloads only when no quest is cached or its id differs from questIndex; questIndex
            // is then used as the list position.
            if (gameData.quests == null || gameData.questIndex != gameData.quests.id)
            {
                if ((quests = gameDatas.loadDataSetDynamicCached<QuestDataSet>()[gameDatas.Instance.userData.GameData.questIndex]) != null)
                {
                    if (gameData.quests == null)
                        gameData.quests = new QuestDataSet();
                    gameData.quests.Set(quests);
                }
            }
        }
            
        return 0;
    }

    public int onBatStarter()
    {
        GameDataSet gameData = gameDatas.Instance.userData.GameData;
        QuestDataSet quests;
        
        if (gameData.quests == null || gameData.questIndex != gameData.quests.id)
        {
            if ((quests = gameDatas.loadDataSetDynamicCached<QuestDataSet>()[gameDatas.Instance.userData.GameData.questIndex]) != null)
            {
                if (gameData.quests == null)
                    gameData.quests = new QuestDataSet();
                gameData.quests.Set(quests);
            }
        }
        
        return 0;
    }

    public int onTopStarter()
    {
        if (m_node.sceneOptions.Count > 0)
        {
            topMainControl.topMusic = m_node.sceneOptions[0];
        }

        return 0;
    }
}
