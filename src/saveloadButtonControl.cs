/*
 * Binds the widgets of one save/load slot and fills them from a save entry. SetControlComponents
 * finds each field by child name through CheckComponents; ResetControlComponents nulls every field
 * first, so all of them are looked up again. DataDrawInit shows an empty slot with delete
 * disabled. DataDraw shows the name, save time, play time, member levels with face sprites, a
 * summary block and an optional 160×90 snapshot, and enables delete. Both loop over six level
 * entries.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CoreSystem;

//ロード、セーブ用シーンのボタンが持つデータ
public class saveloadButtonControl : ComponentsControlBase {
	public Text						TextIndex;		//セーブデータのインデックス
	public Text						TextDate;		//日付
	public Text						TextTime;		//時間
	public Text						TextTitle;		//タイトル
	public Text						TextTitle2;		//タイトル


	/// <summary>
	/// DataDraw and DataDrawInit loop over indices 0..5, so both arrays must hold at least six
	/// entries.
	/// </summary>
	public Text[]					TextLevel = new Text[6];		//レベルのテキスト
	public Image[]					ImageLevel = new Image[6];		//レベルの画像
	public Image					NewImage;		//新規画像
	public Image					SnapImage;		//スナップ画像
	public coreButtonExpander		DeleteButton;	//削除ボタン
	/// <summary>
	/// Slot number; 0 shows a blank index instead of "No. n".
	/// </summary>
	private int						m_number;		//番号

	public override void ResetControlComponents() {
		TextIndex	= null;
		TextDate	= null;
		TextTime	= null;
		TextTitle	= null;
		TextTitle2	= null;

		for( int i = 0 ; i < TextLevel.Length ; i ++ ) {
			TextLevel[i] = null;
		}
		for( int i = 0 ; i < ImageLevel.Length ; i ++ ) {
			ImageLevel[i] = null;
		}
		NewImage		= null;
		SnapImage		= null;
		DeleteButton	= null;
		
		SetControlComponents();
	}
	
	public override void SetControlComponents() {
		TextIndex		= CheckComponents<Text>(		TextIndex ,		"TextIndex");
		TextDate		= CheckComponents<Text>(		TextDate ,		"TextDate");
		TextTime		= CheckComponents<Text>(		TextTime ,		"TextTime");
		// The child names differ from the field names: TextTitle comes from "Text", TextTitle2
		// from "Text1" and SnapImage from "Image".
		TextTitle		= CheckComponents<Text>(		TextTitle ,		"Text");
		TextTitle2		= CheckComponents<Text>(		TextTitle2 ,	"Text1");

		for( int i = 0 ; i < TextLevel.Length ; i ++ ) {
			// The children are expected to be named TextLevel0 through TextLevel5, and likewise
			// ImageLevel0 through ImageLevel5.
			TextLevel[i] = CheckComponents<Text>(		TextLevel[i],	"TextLevel" + i.ToString());
		}
		for( int i = 0 ; i < ImageLevel.Length ; i ++ ) {
			ImageLevel[i] = CheckComponents<Image>(		ImageLevel[i],	"ImageLevel" + i.ToString());
		}

		NewImage		= CheckComponents<Image>(		NewImage,		"NewImage");
		SnapImage		= CheckComponents<Image>(		SnapImage,		"Image");
		DeleteButton	= CheckComponents<coreButtonExpander>(		DeleteButton ,	"DeleteButton");
	}

	//表示はしない
	public void Hide() {
		gameObject.SetActive(false);
	}

	//データなし設定
	public void DataDrawInit( int n ) {
		gameObject.SetActive(true);
		m_number = n;

		// For example, slot 3 shows "No. 3".
		if( m_number == 0 ) {
			TextIndex.text			= string.Empty;
		} else {
			TextIndex.text			= string.Format( "No. {0}" , m_number );
		}

		TextDate.text				= string.Empty;
		TextTime.text				= string.Empty;
		TextTitle.text				= "No save data found.";
		TextTitle2.text				= string.Empty;
		// Overflow stops the text from wrapping horizontally.
		TextTitle2.horizontalOverflow = HorizontalWrapMode.Overflow;

		for( int j = 0 ; j < 6 ; j ++ ) {
			TextLevel[j].enabled	= false;
			ImageLevel[j].enabled	= false;
		}

		NewImage.enabled			= false;
		SnapImage.sprite			= null;
		DeleteButton.ButtonTarget.interactable		= false;
	}


	//表示の情報をセットして描画
	public void DataDraw( int n , gameDatas.SaveLoadAttach md , bool nw ) {
		gameObject.SetActive(true);
		m_number = n;

		if( m_number == 0 ) {
			TextIndex.text			= string.Empty;
		} else {
			TextIndex.text			= string.Format( "No. {0}" , m_number );
		}

		TextDate.text				= md.datas.saveTime != null ? md.datas.saveTime : "";
		// The TimeSpan(long) constructor reads playTime as ticks.
		TimeSpan pt					= new TimeSpan( md.datas.playTime );
		// Days are folded into the hours, so 1 day 2 h 5 min 9 s shows as "Play time: 26:05:09".
		TextTime.text				= string.Format("Play time: {0}:{1:00}:{2:00}" , pt.Days * 24 + pt.Hours , pt.Minutes , pt.Seconds );
		TextTime.fontSize			= 12;
		TextTitle.text				= md.datas.name != null ? md.datas.name : "";

		for( int t = 0 ; t < 6 ; t ++ ) {
			// A level of -1 marks an empty member slot, which is hidden.
			if( md.datas.memberLevel[t] != -1 ) {
				TextLevel[t].text		= string.Format("{0}" , md.datas.memberLevel[t]);

				// The sprite is replaced only when the id is not -1, otherwise the previous sprite
				// stays; id 7 loads "memberface/uiSaveLoad_face07.png".
				if( md.datas.memberIds[t] != -1 ) {
					string	wks		= string.Format( "memberface/uiSaveLoad_face{0:00}.png" , md.datas.memberIds[t] );
					ImageLevel[t].sprite	= binaryLoad.Load<Sprite>(wks) as Sprite;
				}

				TextLevel[t].enabled	= true;
				ImageLevel[t].enabled	= true;
			} else {
				TextLevel[t].enabled	= false;
				ImageLevel[t].enabled	= false;
			}
		}

		// The valueText indices are used out of order: 2 is difficulty, 1 and 0 are mission and
		// part, 4 is day/time and 3 is money.
		TextTitle2.text				= "Difficulty: " + md.datas.valueText[2] + "\nMission/Part: " + md.datas.valueText[1] + "-" + md.datas.valueText[0] + "\nDay/Time: " + md.datas.valueText[4] + "\nMoney: " + md.datas.valueText[3] + "G";
		TextTitle2.horizontalOverflow = HorizontalWrapMode.Overflow;
	

		NewImage.enabled			= nw;

		if( md.image != null ) {
			SnapImage.gameObject.SetActive(true);
			// LoadImage resizes the texture to the decoded image, so the fixed 160×90 sprite rect
			// needs an image at least that large.
			Texture2D tx = new Texture2D( 160 , 90 );
			tx.LoadImage( md.image );
			SnapImage.sprite			= Sprite.Create( tx , new Rect( 0 , 0 , 160 , 90 ) , Vector2.zero );
		} else {
			SnapImage.gameObject.SetActive(false);
			SnapImage.sprite			= null;
		}

		DeleteButton.ButtonTarget.interactable		= true;
	}
}
