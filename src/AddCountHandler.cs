/*
 * Keeps a count shown through a "TextUp" child display. AddCount, only when enableEvent is set,
 * adds n, clamps to 0..addCountMax, updates the text and fires OnClick; SetCount shows any value
 * unclamped with no event. With max 99, 98 plus 5 gives 99.
 */
using UnityEngine;

public class AddCountHandler : ComponentsControlBase {

	public int addCount;

	public int addCountMax = 99;

	[SerializeField]
	CoreSystem.valueSetControl	m_TextUp;

	public bool enableEvent;

	public UnityEngine.Events.UnityEvent OnClick;

	public override void ResetControlComponents ()
	{
		SetControlComponents ();
	}

	public override void SetControlComponents ()
	{
		//管理下オブジェクト取得
		m_TextUp = SetCheckComponents (m_TextUp, "TextUp");
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void AddCount(int n) {
		if(enableEvent) {
			addCount += n;
			if (addCount < 0) {
				addCount = 0;
			}
			if (addCount > addCountMax) {
				addCount = addCountMax;
			}
			m_TextUp.Set (addCount);

			OnClick.Invoke ();
		}
	}

	public void SetCount(int n) {
		addCount = n;
		m_TextUp.Set (n);
	}

}
