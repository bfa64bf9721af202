/*
 * Binds the battle and dungeon option panel to the stored option data. SetControlComponents
 * locates the UI controls by child path, SetOptionViewValue copies the stored values into them,
 * and the on* callbacks write each control's new value back. Both option objects are fetched from
 * gameDatas.Instance.optoinData on first use and cached, so the view and the callbacks work on the
 * same instances.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

public class OptionBattleControl : ComponentsControlBase {

	/// <summary>
	/// 戦闘中のクリックウェイト
	/// </summary>
	[SerializeField]
	private Toggle m_BattleWait = null;

	[SerializeField]
	private Slider m_BattleTime = null;

	[SerializeField]
	private Text m_BattleTimeText = null;

	/// <summary>
	/// カットイン設定
	/// </summary>
	[SerializeField]
	private ToggleGroup m_Cutin = null;
	/// <summary>
	/// 戦闘エフェクト
	/// </summary>
	[SerializeField]
	private ToggleGroup m_EffectLevel = null;
	/// <summary>
	/// オートスキルボタン
	/// </summary>
	[SerializeField]
	private ToggleGroup m_AutoSkill = null;

	[SerializeField]
	private Toggle m_Voice = null;

	/// <summary>
	/// 歩行速度
	/// </summary>
	[SerializeField]
	private ToggleGroup m_MoveSpeed = null;

	/// <summary>
	/// ルート検索
	/// </summary>
	[SerializeField]
	private ToggleGroup m_RouteSearch = null;

	/// <summary>
	/// バトル設定
	/// </summary>
	private BattleOptionDataSet m_battleOption;
	public BattleOptionDataSet battleOption
	{
		get
		{
			if (m_battleOption == null)
			{
				m_battleOption = gameDatas.Instance.optoinData.battleOption;
			}
			return m_battleOption;
		}
	}


	/// <summary>
	/// ダンジョン設定
	/// </summary>
	private DungeonOptionDataSet m_dungeonOption = null;
	public DungeonOptionDataSet dungeonOption
	{
		get { 
			if (m_dungeonOption == null)
			{
				m_dungeonOption = gameDatas.Instance.optoinData.dungeonOption;
			}
			return m_dungeonOption;
		}
	}


	#region ComponentsControlBase

	public override void ResetControlComponents()
	{
		// Every reference is cleared first, so SetControlComponents passes null to each
		// CheckComponents call instead of the inspector value.
		m_BattleWait = null;
		m_BattleTime = null;
		m_BattleTimeText = null;
		m_Cutin = null;
		m_EffectLevel = null;
		m_AutoSkill = null;
		m_Voice = null;
		m_MoveSpeed = null ;
		m_RouteSearch = null;
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		m_BattleWait = CheckComponents(m_BattleWait, "BattleWait");
		m_BattleTime = CheckComponents(m_BattleTime, "BattleTime/Slider");
		m_BattleTimeText = CheckComponents(m_BattleTimeText, "BattleTime/Text2");

		m_Cutin = CheckComponents(m_Cutin, "Cutin");
		m_EffectLevel = CheckComponents(m_EffectLevel, "EffectLevel");
		m_AutoSkill = CheckComponents(m_AutoSkill, "AutoSkill");
		m_Voice = CheckComponents(m_Voice, "BattleVoice");
		m_MoveSpeed = CheckComponents(m_MoveSpeed,"MoveSpeed");
		// The route search toggle group is found under the child named RootSearch.
		m_RouteSearch = CheckComponents(m_RouteSearch, "RootSearch");

		// Only direct children are checked, and any Text found there is set to run past its width
		// instead of wrapping.
		for (int i = 0; i < this.transform.childCount; i++)
		{

			var txt = this.transform.GetChild(i).GetComponent<Text>();
			if (txt != null)
			{
				txt.horizontalOverflow = HorizontalWrapMode.Overflow;
			}
		}

	}

	#endregion


	/// <summary>
	/// SetOptionViewValue dereferences every control, so it relies on this lookup having run first.
	/// </summary>
	void Start()
	{
		SetControlComponents();
	}

	// Update is called once per frame
	void Update()
	{
	
	}

	public void ResetOptionValue()
	{
		// Only the battle settings are reset; the dungeon values are redrawn as they stand.
		battleOption.ResetValue();
		SetOptionViewValue();
		SetOptionValueSet();
	}

	public void callbackOptionValue()
	{
		SetOptionValueSet();
	}

	#region コールバックイベント

	/// <summary>
	/// クリックでウェイト
	/// </summary>
	public void onBattleWait(bool b)
	{
		battleOption.clickWait = b;

	}

	/// <summary>
	/// 戦闘速度　時
	/// </summary>
	public void onWaitTime(float b)
	{
		battleOption.batttleSpeed = b;

		// Two decimals are shown, so a speed of 1.5 reads as 1.50Seconds.
		m_BattleTimeText.text = string.Format("{0:0.00}Seconds", battleOption.batttleSpeed);

	}

	public void onCutin(int b)
	{
		battleOption.cutIn = b;

	}

	public void onEffectLevel(int b)
	{
		battleOption.effectLevel = b;

	}

	public void onAutoSkill(int b)
	{
		battleOption.autoSkill = b;
	}

	public void onVoice(bool b)
	{
		battleOption.voice = b;
	}

	/// <summary>
	/// 迷宮 : 歩く速さ
	/// </summary>
	/// <param name="b"></param>
	public void onMoveSpeed(bool b)
	{
		dungeonOption.moveSpeed = b;
	}

	/// <summary>
	/// 迷宮 : ルート検索
	/// </summary>
	/// <param name="b"></param>
	public void onRouteSearch(bool b)
	{
		dungeonOption.RootSearch = b;
	}

	#endregion
	#region インターフェイス実装の為の抽象メソッドの実装

	public void SetOptionViewValue()
	{
		// バトル
		m_BattleWait.isOn = battleOption.clickWait;

		m_BattleTime.value = battleOption.batttleSpeed;
		m_BattleTimeText.text = string.Format("{0:0.00}Seconds", battleOption.batttleSpeed);

		// The stored integers are passed unchanged to SetToggleGroup.
		coreToggleExpander.SetToggleGroup(m_Cutin,battleOption.cutIn);
		coreToggleExpander.SetToggleGroup(m_EffectLevel,battleOption.effectLevel);
		coreToggleExpander.SetToggleGroup(m_AutoSkill,battleOption.autoSkill);
		m_Voice.isOn = (battleOption.voice) ;


		// ダンジョン
		coreToggleExpander.SetToggleGroup(m_MoveSpeed,(dungeonOption.moveSpeed)? 0 : 1);
		coreToggleExpander.SetToggleGroup(m_RouteSearch,(dungeonOption.RootSearch)? 0 : 1);

	}

	public void SetOptionValueSet()
	{


	}

	#endregion
}
