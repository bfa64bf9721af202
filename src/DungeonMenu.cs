/*
 * Quest selector that preloads the DungeonMain scene, lists quests with at least one floor, and on
 * startDungeon stores the chosen quest in the shared game data. The scene switch waits until a
 * choice is made and loading reaches 0.9. Start also resets fourteen characters to level 1 and
 * puts character 0 in the first party slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Talmevia.uGUI;

public class DungeonMenu: MonoBehaviour 
{
    public ComboBox questList;
    public List<QuestDataSet> quests;
    private List<int> index = new List<int>();

    AsyncOperation m_AsyncOpe;
    bool selected;
    GameDataSet gd;
    userDataSet uds;

    public int debugLevel;

    void Start ()
    {
        selected = false;
        // Loading starts at once but activation is held, so Unity keeps progress at 0.9 until
        // Update sets allowSceneActivation.
        m_AsyncOpe = Application.LoadLevelAsync("DungeonMain");
        //まず今の時点じゃまだ次の画面に行かない。
        m_AsyncOpe.allowSceneActivation = false;

        quests = gameDatas.loadDataSetDynamicCached<QuestDataSet>();
        gd = gameDatas.Instance.userData.GameData;
        uds = gameDatas.Instance.userData;

        gameDatas.Instance.userData.debugLevel = debugLevel;

        int idx = 0;
        // idx numbers only listed quests, while index maps each combo entry back to its position
        // in quests: if quest 0 has no floors, entry 0 reads "0:(1) name" and index[0] is 1.
        for (int i = 0; i < quests.Count; i++)
        {
            if (quests[i].floors.Count > 0)
            {
                questList.AddItems(idx++ +":("+ i + ") " + quests[i].name);
                index.Add(i);
            }
        }

		selectCharactersLevel ( 1 );
		SetParty ( 1 );
    }

	void Update ()
    {
        //選んだらすぐ切り替わるなよ。たまにやる間が必要なこともある
        if (selected == true && m_AsyncOpe.progress >= 0.9f)
        {
            m_AsyncOpe.allowSceneActivation = true;
            selected = false;
        }
    }

	void SetParty ( int cnt )
	{
		PlayerPartyDataSet partyData = gameDatas.Instance.userData.PlayerPartyData;
		for (int i = 0; i < cnt; i++)
		{
			partyData.member[ i ] = i;
		}

	}
	void selectCharactersLevel ( int Lv )
	{
		List < CharaDataSet > charaData = new List< CharaDataSet > ();
		charaData = gameDatas.Instance.userData.CharaData;
		for ( int i = 0; i < 14; i++ )
		{
            // Experience is (Lv-1)³ times coeff_Lv, so level 1 gives 0 and level 3 gives 8 ×
            // coeff_Lv. The loop needs at least 14 characters.
            charaData[i].exp = (int)System.Math.Pow(Lv - 1, 3) * charaData[i].coeff_Lv;
            charaData[i].level = Lv;
            charaData[i].SetAllStatus();
            charaData[i].sp.basic = 3;
            charaData[i].sp.max = 3;
            charaData[i].sp.now = 3;
            charaData[i].status.hp.now = charaData[i].status.hp.max;
            charaData[i].status.mp.now = charaData[i].status.mp.max;
            charaData[i].sp.now = charaData[i].sp.max;
            charaData[i].state = 1;
            charaData[i].buff.Clear();
            charaData[i].debuff.Clear();

            //リキャストタイム戻す
            for (int j = 0; j < charaData[i].palette[charaData[i].paletteId].skills.Count; j++)
            {
                if (charaData[i].palette[charaData[i].paletteId].skills[j].skillData.recast > 0)
                {
                    charaData[i].palette[charaData[i].paletteId].skills[j].skillData.recast = 0; 
                }
            }


        }
	}

    public void startDungeon()
    {

        // SelectedIndex goes through index to reach the quest; questIndex stores that quest's id,
        // not its list position.
        gameDatas.Instance.userData.GameData.questIndex = this.quests[index[questList.SelectedIndex]].id;

        gameDatas.Instance.userData.GameData.quests.Set(quests[index[questList.SelectedIndex]]);

        selected = true;
    }
}
