/*
 * Opens the help viewer with this trigger's image names when onShowHelp is invoked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CoreSystem;
using DG.Tweening;

//ヘルプを呼び出すトリガー
public class HelpTorigger : MonoBehaviour {

	//委譲
	[SerializeField]
	HelpControl m_HelpControl;

	//読み込むファイルリスト
	public string[] imageList;

	//ヘルプ呼出
	public void onShowHelp()
	{
		m_HelpControl.ShowHelp(imageList);
	}
}
