/*
 * Keeps the play screen's mini status in step with the game data: a clock text with a day or night
 * icon, and a limit-break value with a fill panel. SetControlComponents looks up each UI part by
 * name, and ResetControlComponents repeats that lookup. DrawUpdate runs from Start, from every
 * Update and from the OnDrawUpdate handler. It writes to the UI only when the shown time or limit
 * values differ from the data, so the repeated calls are cheap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// プレイ画面のミニステータスを更新計算を行う
/// </summary>
public class MiniStatusControl : ComponentsControlBase, IDrawUpdateHandler
{
  /// <summary>
  /// 昼のアイコン
  /// </summary>
  public Image ImageDay;

  /// <summary>
  /// 夜のアイコン
  /// </summary>
  public Image ImageNit;

  /// <summary>
  /// 時刻のテキスト
  /// </summary>
  public Text TimeText;
  public CoreSystem.valueControl LimitText;

  /// <summary>
  /// リミットパネル
  /// </summary>
  public Image LimitPanel;

  /// <summary>
  /// コンポーネントのリセット
  /// </summary>
  public override void ResetControlComponents()
  {
    // Resetting is just a fresh lookup of the same five components by name.
    this.SetControlComponents();
  }

  /// <summary>
  /// コンポーネントのセット
  /// </summary>
  public override void SetControlComponents()
  {
    this.ImageDay = base.GetCheckComponents<Image>("ImageDay");
    this.ImageNit = base.GetCheckComponents<Image>("ImageNit");
    this.TimeText = base.GetCheckComponents<Text>("TimeText");
    this.LimitText = base.GetCheckComponents<CoreSystem.valueControl>("LimitText");
    this.LimitPanel = base.GetCheckComponents<Image>("LimitPanel");
  }

  void Awake()
  {
  }

  void Start()
  {
    // Draws once before the first Update so the panel shows current data from the start.
    this.DrawUpdate();
  }

  void Update()
  {
    // 時刻更新　イベントだけだと、微妙に2回やってしまうので。。
    this.DrawUpdate();
  }

  /// <summary>
  /// ステータスバーの表示更新
  /// </summary>
  public void OnDrawUpdate()
  {
    this.DrawUpdate();
  }

  /// <summary>
  /// 更新に伴う、表示の変化をここで行う
  /// </summary>
  public void DrawUpdate()
  {
    // 時刻
    double[] time = gameDatas.Instance.userData.GameData.turn.GetTime();
    string strTime = string.Format("{0:00}:{1:00}", time[1], time[2]);
    // The icons are switched only inside this check, so they change together with the time text. A
    // change of time[3] alone waits until the text changes too.
    if(this.TimeText.text != strTime) {
      this.TimeText.text = strTime;
      if(time[3] == 1) {
        this.ImageDay.enabled = true;
        this.ImageNit.enabled = false;
      } else {
        this.ImageDay.enabled = false;
        this.ImageNit.enabled = true;
      }
    }

    // リミットブレイク
    float point = gameDatas.Instance.userData.PlayerPartyData.limitBreak.limitPoint;
    float pointMax = gameDatas.Instance.userData.PlayerPartyData.limitBreak.limitPointMax;
    // Compared with the values LimitText already shows, so the fill is refreshed only when point
    // or its maximum changes. A change in limitGauge alone is not shown until then.
    if(this.LimitText.value1 != point || this.LimitText.max1 != pointMax) {
      // limitGauge is read as a percentage: 75 gives a fillAmount of 0.75.
      float gauge = gameDatas.Instance.userData.PlayerPartyData.limitBreak.limitGauge / 100f;
      this.LimitText.Set(point, pointMax);
      this.LimitPanel.fillAmount = gauge;
    }
  }
}
