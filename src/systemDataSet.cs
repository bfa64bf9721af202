/*
 * Holds serializable system settings: windowed by default, user numbers at -1, page 0 and debug
 * level 0. The constructor also creates a new avgDataControlSystem.
 */
using System;

[Serializable]
public class systemDataSet
{
	public	bool	fullScreen;					// フルスクリーン
	public	int		currentUserNo;				// 現在ユーザー番号
	public	string	currentUserName;			// 現在ユーザー名
	public	int		newUserNo;					// ニューユーザー番号
	public	int		currentUserPage;			// 現在ユーザー単位ページNO
	public	AvgSystem.avgDataControlSystem		avgDataControl;
	
	public	int		debugLevel;

	public systemDataSet()
	{
		fullScreen = false;
		currentUserNo = -1;
		currentUserName = string.Empty;
		newUserNo = -1;
		currentUserPage = 0;
		
		avgDataControl = new AvgSystem.avgDataControlSystem();

		debugLevel = 0;
	}

}
