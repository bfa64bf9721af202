/*
 * Refreshes the side menu's left status panel each frame from gameDatas.Instance. It shows the
 * save name, the difficulty text, gold, score, the four Ts displays, the in-game clock with its
 * day or night image, and two item counts against their maxima. SetControlComponents fills the UI
 * references, and ResetControlComponents calls it after clearing some of them.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

/// <summary>
/// サイドメニュー 左パネルのフレーム別ステータスビュー処理
/// </summary>
public class SideMenuDataHandler : ComponentsControlBase
{
	/// <summary>
	/// Indexed directly by GameData.difficulty, so entry 0 is empty and a difficulty of 2 shows
	/// "Normal".
	/// </summary>
	public string[] DifficultyTypes = new string[]{ string.Empty, "Easy", "Normal", "Hard", "VeryHard", "Crazy" };

	public Text SaveTitle;
	public Text Levels;
	
	public valueControl Gold;
	public valueControl Items;
	public valueControl Items2;
	public valueControl Ts0;
	public valueControl Ts1;
	public valueControl Ts2;
	public valueControl Ts3;
	

	// 2020/01/20 修正
	public Text Lv2;	
	public valueControl Scr;  
	public Text Times;


	public Image ImageDay;
	public Image ImageNit;

	public valueControl Gold2;


	/// <summary>
	/// Gold2 is cleared here but SetControlComponents never assigns it, so after a reset it stays
	/// null and only the null check in updateStatusFrame keeps it from being used.
	/// </summary>
	public override void ResetControlComponents ()
	{
		SaveTitle = null;
		Levels = null;

		Gold = null;
		Gold2 = null;
		Items = null;
		Items2 = null;
		ImageDay = null;
		ImageNit = null;

		SetControlComponents ();
	}

	public override void SetControlComponents()
	{
		SaveTitle = this.CheckComponents<Text>(SaveTitle, "SaveTitle");
		Levels = this.CheckComponents<Text>(Levels, "Levels");

		Gold = this.CheckComponents<valueControl>(Gold, "Gold");
		Items = this.CheckComponents<valueControl>(Items, "ItemCount");
		Items2 = this.CheckComponents<valueControl>(Items2, "ItemCount2");

		Times = this.CheckComponents<Text>(Times, "Times");

		// 2020/01/20 修正
		Lv2 = this.CheckComponents<Text>(Lv2, "Lv2");
		Scr = this.CheckComponents<valueControl>(Scr, "Scr");
		
		Ts0 = this.CheckComponents<valueControl>(Ts0, "Ts0");
		Ts1 = this.CheckComponents<valueControl>(Ts1, "Ts1");
		Ts2 = this.CheckComponents<valueControl>(Ts2, "Ts2");
		Ts3 = this.CheckComponents<valueControl>(Ts3, "Ts3");

		ImageDay = this.CheckComponents<Image>(ImageDay, "ImageDay");
		ImageNit = this.CheckComponents<Image>(ImageNit, "ImageNit");
	}

	void Start ()
	{

	}

	void Update ()
	{
		updateStatusFrame();
	}

	/// <summary>
	/// Runs from Update every frame; updateStatus, which SideMenuHandler calls, has no body, so all
	/// refreshing happens here.
	/// </summary>
	public void updateStatusFrame()
	{
		userDataSet datas = gameDatas.Instance.userData;
		valueControl.CheckText(SaveTitle, gameDatas.Instance.rootManagerSave.SaveName);

		// A negative difficulty skips the call and leaves the previous label text in place.
		if(datas.GameData.difficulty > -1){
			valueControl.CheckText(Levels, DifficultyTypes[datas.GameData.difficulty]);
		}

		// The flag is difficulty2 > 0; with 3 the text reads "Berserk Lv: 3".
		valueControl.CheckText(Lv2, (datas.GameData.difficulty2 > 0), string.Format("Berserk Lv: {0}", datas.GameData.difficulty2));

		// Gold2 mirrors Gold, but it is set only when Gold.Check returns true.
		if(Gold.Check(datas.GameData.gold)){
			if( Gold2 != null ){
				Gold2.Set(datas.GameData.gold);
			}
		}

		// 2020/01/20
		Scr.Check(datas.GameData.score);

		Ts0.Check(datas.GuildData.GetGuildRank(0));
		Ts1.Check(datas.GuildData.GetGuildRank(1));
		Ts2.Check(datas.GuildData.GetGuildRank(2));
		Ts3.Check(datas.GuildData.GetGuildRank(3));

		// times[0] is the day, times[1] and times[2] are padded to two digits, and times[3] picks
		// the image: {4, 7, 5, 1} reads "Day 4 07:05" and enables ImageDay, while any other flag
		// shows ImageNit. The images switch only when CheckText returns true.
		double[] times = datas.GameData.turn.GetTime(); 
		if(valueControl.CheckText(Times, string.Format("Day {0} {1:00}:{2:00}", times[0], times[1], times[2]))){
			if( times[3] == 1 ){
				ImageDay.enabled = true;
				ImageNit.enabled = false;
			}else{
				ImageDay.enabled = false;
				ImageNit.enabled = true;
			}
		}

		Items.Check(inventoryControl.itemMaxCount(1), gameDatas.Instance.userData.GuildData.FGRMaxCount(1));
		Items2.Check(inventoryControl.itemMaxCount(2), gameDatas.Instance.userData.GuildData.FGRMaxCount(2));
	}

	public void updateStatus()
	{

	}
}
