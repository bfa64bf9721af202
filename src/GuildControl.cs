/*
 * Guild screen that shows four guild rows and lets the player raise their ranks. Each row shows
 * the rank, the points needed and the gold cost, all read from GuildDataSet; the screen also shows
 * guild points and the score needed for the next point. Awake draws the screen at once. A rank-up
 * happens in two steps: OnRankUp stores the row in rankTarget and queues a yes/no dialog, and
 * OnRankUpExec checks the limits, takes the gold, raises the rank and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;
using CoreSystem;

//ギルド情報画面 GuildControl Ver.
public class guildControl : SceneControlBase, IDrawUpdateHandler {

	[SerializeField]
	private RectTransform m_Panel;

	[SerializeField]
	private valueControl[] m_rankText = new valueControl[4];
	[SerializeField]
	private valueControl[] m_pointText = new valueControl[4];
	[SerializeField]
	private valueControl[] m_costText = new valueControl[4];
	[SerializeField]
	private valueControl m_gpointText;
	[SerializeField]
	private valueControl m_spointText;
	public AudioClip ExecuteCartSound;					//社畜汎用SE


	/// <summary>
	/// Carries the chosen row from OnRankUp to the dialog callback; -1 means no rank-up is pending.
	/// </summary>
	private int rankTarget = -1;


	///<summary> Reset Control </summary>
	public override void ResetControlComponents()
	{
		m_Panel = null;
		SetControlComponents();
	}

	///<summary> コンポーネント検索ヘルパー </summary>
	public override void SetControlComponents()
	{
		m_Panel = CheckComponents(m_Panel,"Panel");
		m_gpointText = CheckComponents(m_gpointText,"Panel/gpointText");
		m_spointText = CheckComponents(m_spointText,"Panel/spointText");

		for(int i = 0;i < 4;i++){
			// Builds paths such as "Panel/List/block0/rankText" for each of the four rows.
			m_rankText[i] = CheckComponents(m_rankText[i],"Panel/List/block" + i.ToString() + "/rankText");
			m_pointText[i] = CheckComponents(m_pointText[i],"Panel/List/block" + i.ToString() + "/pointText");
			m_costText[i] = CheckComponents(m_costText[i],"Panel/List/block" + i.ToString() + "/costText");
		}

	}


	// Use this for initialization
	void Awake () {
		memberStatusControl.selectId = -1;

		// SetControlComponents is not called here, so this first draw relies on the serialized
		// references already being assigned.
		DrawUpdate();
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	void get()
	{
		
	}

	private void DrawUpdate(){
		GuildDataSet gds = gameDatas.Instance.userData.GuildData;
		m_gpointText.Set(gds.guildPoint);
		// The second value is the score needed for the next guild point, (p+1)^2 * 10. With 5
		// points earned, that is 360.
		m_spointText.Set2(gameDatas.Instance.userData.GameData.score, gds.GetGuildPointScore(gds.GetGuildPoint() + 1));

		for (int i = 0; i < 4; i++) {
			m_rankText[i].Set(gds.GetGuildRank(i));

			// A guild at the maximum rank shows 0 for both points and cost.
			if (gameDatas.Instance.userData.GuildData.GetGuildRank(i) == gameDatas.Instance.userData.GuildData.GetGuildRankMax())
			{
				m_pointText[i].Set(0);
				m_costText[i].Set(0);
			}
			else
			{
				// Points needed are rank+1, capped at the maximum rank. The cost is (rank+1)^2 *
				// 500, so rank 2 needs 3 points and 4500 gold.
				m_pointText[i].Set(gds.AddGuildRankPoint(gds.GetGuildRank(i)));
				m_costText[i].Set(gds.GetGuildRankGold(i));
			}
		}
	}

	//エラーチェック
	private bool ErrorCheck(int n)
	{
		//ギルドポイントチェック
		if (!gameDatas.Instance.userData.GuildData.CheckAddGuildRank(n))
		{
			// Returns true when the rank-up must be refused. Checks run in the order points, gold,
			// maximum rank, and only the first failing check shows its dialog.
			dialogcontrol.QueueDialog("Insufficient Guild Points.",null,dialogControl.Mode.Check);
			return true;
		}
		if (!gameDatas.Instance.userData.GuildData.CheckAddGuildRankGold(n,gameDatas.Instance.userData.GameData.gold))
		{
			dialogcontrol.QueueDialog("Insufficient money.",null,dialogControl.Mode.Check);
			return true;
		}
		if (gameDatas.Instance.userData.GuildData.GetGuildRank(n) >= gameDatas.Instance.userData.GuildData.GetGuildRankMax())
		{
			dialogcontrol.QueueDialog("This Guild is at its maximum rank.",null,dialogControl.Mode.Check);
			return true;
		}
		return false;
	}

	///<summary> test 物語 </summary>
	public void testrecall()
	{
		CoreSystem.SoundManager5.Instance.StopBgmFadeCut();
		gameDatas.Instance.RecallProcess();
	}

	public void OnRankUp(int n)
	{
		rankTarget = n;

		// The dialog passes the player's answer to OnRankUpExec.
		dialogcontrol.QueueDialog("Raise this Guild's rank?",OnRankUpExec,dialogControl.Mode.YesNo);
	}

	public void OnRankUpExec(bool b)
	{
		if (b)
		{
			if (!ErrorCheck(rankTarget))
			{
				//ギルドランク加算
				gameDatas.Instance.userData.GameData.gold -= gameDatas.Instance.userData.GuildData.GetGuildRankGold(rankTarget);
				gameDatas.Instance.userData.GuildData.AddGuildRank(rankTarget);
				DrawUpdate();
				if (ExecuteCartSound != null)
				{
					soundManager.PlaySystem(ExecuteCartSound);
				}
				// The target is cleared only after a successful rank-up; a "no" answer or a failed
				// check leaves it unchanged.
				rankTarget = -1;
			}
		}
	}

    public void OnDrawUpdate()
    {
        // Redraw entry point for IDrawUpdateHandler callers.
        DrawUpdate();
    }

	/// <summary>
	/// コントロール表示処理
	/// </summary>
	public override void Show()
	{
		m_isShow = true;
	}

	//表示演出終了
	public override void ShowEnd()
	{
	}


	/// <summary>
	/// コントロール非表示処理
	/// </summary>
	public override void Hide()
	{
		m_isShow = false;
	}


	/// <summary>
	/// 表示終了時イベント
	/// </summary>
	public override void HideEnd()
	{
	}
}
