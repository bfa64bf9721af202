/*
 * Draws the battle header: limit points, an animated limit gauge slider, the clock time, the
 * round, the count of monsters beyond the first three party slots, and a day or night backdrop.
 * gaugePlus and gaugeMinus queue gauge changes as pending counts, and each showGauge call applies
 * one unit of each, so repeated DrawUpData calls animate the bar. Update flashes the bar and its
 * outline while a limit break is active, and addTurn advances the counters and steps the limit
 * break down.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
	public class LimitGauge: MonoBehaviour
	{

		public Text txtLimitPoint;		//リミットポイント
		public Text txtTurn; 			//経過時間
		public Text txtRound; 			//表示中
		public Text txtUnknown; 		//実行中
		public Image imgDayNight;		//昼夜
		public Slider imgLimitGauge;	//リミットゲージ
		public int addGauge;
		public int subGauge;

		//フラグ
		public LimitBreak limit;
		private bool dayNight;
		private int turn;
		private int round;
		private int nowUnknowns;
		private bool mode; //最初からTRUE
		public GameDataSet gameData;
		public PlayerPartyDataSet partyData;

		private MobController mobCon;
		public GameObject bcm;
		private mainmenu mm;

		public Sprite day; 	//昼下地
		public Sprite night;	//夜下地

		//バーの色を変える処理用
		private Image fill;
		private Outline limitText;
		public float flickTime;
		public Color fillColor; //現在の色
		public Color limitColor;

		private int fontsize;

		/// <summary>
		/// Records that flashing was applied, so the colours are reset once when the limit break
		/// ends rather than on every frame.
		/// </summary>
		private bool chkColor = false;

		private binaryLoad.LoadType loadType = binaryLoad.LoadType.Auto;

		// Use this for initialization
		void Start()
		{
			mobCon = GameObject.Find("MobController").GetComponent<MobController>();
			gameData = gameDatas.Instance.userData.GameData;
			partyData = gameDatas.Instance.userData.PlayerPartyData;
			mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();

			mode = true;
			turn = gameData.turn.count;
			if (mode)
			{
				round = 0;
				txtRound.enabled = true;
				txtUnknown.enabled = true;
			}
			else
			{
				txtRound.enabled = false;
				txtUnknown.enabled = false;
			}

			fill = GameObject.Find("Fill").GetComponent<Image>();
			// The starting fill and outline colours are the base that barColorSet blends from.
			fillColor = fill.color;
			limitText = GameObject.Find("LimitPoint-Text").GetComponent<Outline>();
			limitColor = limitText.effectColor;
			flickTime = 0f;

			fontsize = txtTurn.fontSize;

			limit = partyData.limitBreak;


			showDayNight();

		}

		void Update()
		{
            // Flashing runs only at effect level 0; at other levels the bar keeps its current
            // colours.
            if (mm.effectLevel == 0)
            {
                if (limit.CheckLimitBreak())
                {
                    barColorSet();
                    chkColor = true;
                }
                else
                {
                    if (chkColor)
                    {
                        barColorReset();
                        chkColor = false;
                    }
                }
            }
		}

		public void DrawUpData()
		{
			showPanels();
		}

		public void barColorSet()
		{
			flickTime += Time.deltaTime * 5;
			// flickTime grows by 5 per second. After 0.1 s it is 0.5, so the fill is halfway to
			// red (its maximum, because PingPong caps at .5) and the outline is halfway to
			// translucent white. The fill then turns back while the outline keeps going.
			fill.color = Color.Lerp(fillColor, new Color(1, 0, 0, 1), Mathf.PingPong(flickTime, .5f));
			limitText.effectColor = Color.Lerp(limitColor, new Color(1, 1, 1, .5f), Mathf.PingPong(flickTime, 1));
		}
		public void barColorReset()
		{
			// Resets to an opaque white fill and a fully transparent outline, not to the colours
			// saved in Start.
			fill.color = new Color(1f, 1f, 1f, 1f);
			limitText.effectColor = new Color(1, 1, 1, 0);
		}

		public void gaugePlus(int value)
		{
			// A full gauge (100) ignores additions. The value replaces any pending amount rather
			// than adding to it.
			if (limit.limitGauge == 100)
			{
				value = 0;
			}
			addGauge = value;	//+-20などのあらかじめ設定された値で
		}

		public void gaugeMinus(int value)
		{
			if (limit.limitGauge == 0)
			{
				value = 0;
			}

			// From a full gauge the whole 100 is queued for removal, and the flashing colours are
			// cleared first.
			if (limit.limitGauge == 100)
			{
				value = 100;
				barColorReset();
			}
			subGauge = value;	//+-20などのあらかじめ設定された値で
		}

		public void addTurn()
		{
			turn++;
			round++;
			// turn counts up to 288 (288 × 5 = 1440 minutes) and wraps to 0 on the next step.
			if (turn > 288) turn = 0;
			// DecLimitBreak is called once per turn while a limit break is active.
			if (limit.CheckLimitBreak())
			{
				limit.DecLimitBreak();
			}
		}

		private string turn2time()
		{
			// Each turn is 5 minutes, so turn 30 gives 150 minutes, shown as 02:30.
			int imgTurn = turn * 5;
			int h = imgTurn / 60;
			imgTurn = imgTurn % 60;
			return string.Format("{0:D2}:{1:D2}", h, imgTurn);
		}

		public void showDayNight()
		{
			// Element 3 of GetTime equal to 1 selects the day sprite; any other value shows night.
			if (gameData.turn.GetTime()[3] == 1)
			{
				imgDayNight.GetComponent<Image>().sprite = day;
			}
			else
			{
				imgDayNight.GetComponent<Image>().sprite = night;
			}
		}

		public void showPoint()
		{
			txtLimitPoint.text = string.Format("{0}/{1}", limit.limitPoint, limit.limitPointMax);
		}

		public void showGauge()
		{
			// Each call moves the gauge at most one unit in each direction, so a pending 20 takes
			// 20 calls to apply.
			if (addGauge > 0)
			{
				addGauge--;
				limit.AddLimitGauge(1);
			}
			if (subGauge > 0)
			{
				subGauge--;
				limit.SubLimitGauge(1);
			}

			imgLimitGauge.value = ((float)limit.limitGauge);

		}

		public void showTurn()
		{
			double[] time = gameData.turn.GetTime();
			txtTurn.text = string.Format("{0:D2}:{1:D2}", (int)time[1], (int)time[2]);
		}

		public void showRound()
		{
			// The round is shown plus one and padded to width 3, so a GetRound of 0 displays as "
			// 1".
			txtRound.text = string.Format("{0,3}", (gameData.battleInfo.GetRound() + 1));
		}

		public void showBackyard()
		{
			txtUnknown.text = string.Format(" x {0,2}", GetBackyard());
		}

		int GetBackyard()
		{
			int i = 0;
			// Only slots from index 3 on are summed: with five party members, cells 3 and 4 count,
			// and with three or fewer the result is 0.
			for (int cell = 3; cell < mobCon.monsterParty.member.Count; cell++)
			{
				i += mobCon.monsterParty.member[cell].monsterData.Count;
			}
			nowUnknowns = i;
			return i;
		}

		public void showPanels()
		{
			showDayNight();
			showPoint();
			showGauge();
			showTurn();
			showRound();
			showBackyard();
		}


    }
}
