using UnityEngine.UI;

namespace BattleSystem
{
	/// <summary>
	/// The widgets of one member row on the result screen: portrait, level, experience and trust
	/// texts, the experience bar and the level-up / trust-up stamps with their animations.
	/// </summary>
	[System.Serializable]
	public class ResultItems
	{
		public Image image;
		public Text Lv;
		public Text EXP;
		public Text Trust;
		public Slider EXP_Bar;
		public Image HeartImage;
		public Image LevelUpImage;
		public Image TrustUpImage;
		public HeartAnim HeartAnim;
		public LevelUpAnim LevelUpAnim;
		public LevelUpAnim TrustUpAnim;
	}
}
