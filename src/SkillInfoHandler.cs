/*
 * Shows a skill's memo, level, power, MP and recast in a small panel. The panel starts hidden and
 * is toggled by DrawData: a null skill hides it, and any other skill activates and fills it.
 * Power, MP and recast read 0 when the level is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using CoreSystem;


/// <summary>
/// 本の説明表示内容コントロール 
/// </summary>
public class SkillInfoHandler :  ComponentsControlBase
{
	public Text  MemoText;
	public valueSetControl PowerText;
	public valueSetControl MpText;
	public valueSetControl LevelmText;
	public valueSetControl RtText;

	/// <summary>
	/// ステータスのコンポーネント取得
	/// </summary>
	public override void ResetControlComponents()
	{
		// 再取得
		SetControlComponents();
	}
	
	/// <summary>
	/// コンポーネントを取得
	/// </summary>
	public override void SetControlComponents()
	{
		MemoText	= this.SetCheckComponents<Text>(MemoText, "MemoText");
		PowerText	= this.CheckComponents<valueSetControl>(PowerText, "PowerText");
		MpText		= this.CheckComponents<valueSetControl>(MpText, "MpText");
		LevelmText	= this.CheckComponents<valueSetControl>(LevelmText, "LevelmText");
		RtText		= this.CheckComponents<valueSetControl>(RtText, "RtText");
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// 動的構築の場合を除く初期化
		gameObject.SetActive(false);

	}
		// 開始時のパラメータ
	void Start()
	{
	}

	// 更新
	void Update()
	{

	}
		


	public void DrawData(SkillDataSet sk)
	{
		if (sk != null)
		{
			// The panel is activated before the fields are set, so a panel hidden by Awake appears
			// on the first non-null skill.
			gameObject.SetActive(true);

			LevelmText.Set(sk.level);
			if (sk.level == 0)
			{
				PowerText.Set(0);
				MpText.Set(0);
				RtText.Set(0);
			} else {
				PowerText.Set(sk.culcPower());
				MpText.Set(sk.culcMP());
				RtText.Set(sk.recastBasic);
			}
			MemoText.text = sk.comment;
			MemoText.fontSize = 14;
		} else {
			gameObject.SetActive(false);
		}
	}

}
