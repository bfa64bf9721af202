/*
 * Slides, zooms or flips a UI panel in and out over time along an easing curve. Awake snapshots
 * the target RectTransform's resting position, rotation, scale and size. Show and Hide either jump
 * straight to the end pose (when mode is none or the duration is zero or less) or reset a timer
 * and set IsExecute, so that Update advances the animation each frame through ExecCall and
 * movePos. hidePos builds the off-screen, shrunk or flipped pose and showPos restores the
 * snapshot. ExecEnd snaps to the final pose and invokes callback with true after a show and false
 * after a hide. A static counter shared by every instance tracks running animations, so the
 * EventSystem is re-enabled at the end of an animation only once none remain.
 */
using EasingUtil;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class PanelEasingBase : MonoBehaviour
{
	/// <summary>
	/// Carries true when a show completes and false when a hide completes; Serializable so
	/// listeners can be assigned in the Unity inspector.
	/// </summary>
	[System.Serializable]
	public class PanelEasingEvent : UnityEvent<bool>
	{
	}

	public enum EasingMoveSide
	{
		Up,
		Right,
		Down,
		Left,
		ZoomIn,
		ZoomIn2,
		XRotation180,
		YRotation180,
		ZRotation180,
		none = 99
	}

	public enum EasingMoveType
	{
		EaseIn,
		EaseOut,
		EaseInOut
	}

	public enum EasingMExecMode
	{
		Show,
		Hide
	}

	/// <summary>
	/// Snapshot of a RectTransform's pose taken at construction; the Set methods write that
	/// snapshot back, so later moves never change the stored values.
	/// </summary>
	public class TagetData
	{
		public GameObject tartget;

		public RectTransform transform;

		public Image image;

		public Vector2 position;

		public Vector3 rotation;

		public Vector3 scale;

		public Vector2 size;

		public TagetData(GameObject obj)
		{
			tartget = obj;
			transform = tartget.GetComponent<RectTransform>();
			image = tartget.GetComponent<Image>();
			// Building a Vector3 and assigning it to a Vector2 drops the zero z, keeping only the
			// anchored x and y.
			position = new Vector3(transform.anchoredPosition.x, transform.anchoredPosition.y);
			rotation = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
			scale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
			// sizeDelta is the distance the directional modes slide the panel, so an Up move
			// shifts it by exactly its own height.
			size = new Vector3(transform.sizeDelta.x, transform.sizeDelta.y);
		}

		public Vector2 GetPosition()
		{
			return new Vector2(position.x, position.y);
		}

		public Vector3 GetRotation()
		{
			return new Vector3(rotation.x, rotation.y, rotation.z);
		}

		public Vector3 GetScale()
		{
			return new Vector3(scale.x, scale.y, scale.z);
		}

		public void SetPosition()
		{
			transform.anchoredPosition = GetPosition();
		}

		public void SetRotation()
		{
			transform.localEulerAngles = GetRotation();
		}

		public void SetScale()
		{
			transform.localScale = GetScale();
		}
	}

	/// <summary>
	/// Same snapshot for a plain Transform, using localPosition; size is always zero here.
	/// </summary>
	public class TagetDataObj
	{
		public GameObject tartget;

		public Transform transform;

		public Vector3 position;

		public Vector3 rotation;

		public Vector3 scale;

		public Vector2 size;

		public TagetDataObj(GameObject obj)
		{
			tartget = obj;
			transform = tartget.GetComponent<Transform>();
			position = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
			rotation = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
			scale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
			size = Vector2.zero;
		}

		public Vector3 GetPosition()
		{
			return new Vector3(position.x, position.y, position.z);
		}

		public Vector3 GetRotation()
		{
			return new Vector3(rotation.x, rotation.y, rotation.z);
		}

		public Vector3 GetScale()
		{
			return new Vector3(scale.x, scale.y, scale.z);
		}

		public void SetPosition()
		{
			transform.localPosition = GetPosition();
		}

		public void SetRotation()
		{
			transform.localEulerAngles = GetRotation();
		}

		public void SetScale()
		{
			transform.localScale = GetScale();
		}
	}

	/// <summary>
	/// Seconds the show animation lasts, measured with Time.deltaTime; zero or less makes Show
	/// immediate.
	/// </summary>
	public float inTime = 0.5f;

	public EasingMoveType inTypeMv = EasingMoveType.EaseOut;

	public EasingType inTypeEs = EasingType.Cubic;

	/// <summary>
	/// Seconds the hide animation lasts; zero or less makes Hide immediate.
	/// </summary>
	public float outTime = 0.3f;

	public EasingMoveType outTypeMv = EasingMoveType.EaseOut;

	public EasingType outTypeEs = EasingType.Cubic;

	/// <summary>
	/// When true, selection is cleared and the EventSystem disabled while a transition starts,
	/// blocking UI input until it is re-enabled.
	/// </summary>
	public bool IsEventActiveShow = true;

	protected EventSystem m_eventSystem;

	public GameObject targetObject0;

	public GameObject targetObject1;

	public GameObject targetObject2;

	/// <summary>
	/// When true, Awake replaces the remembered resting position with zero, so the panel settles at
	/// its anchored origin instead of where it was placed.
	/// </summary>
	public bool targetObject0zero;

	public bool targetObject1zero;

	public bool targetObject2zero;

	protected TagetData m_target;

	protected TagetData m_target1;

	protected TagetDataObj m_target2;

	public EasingMoveSide mode;

	/// <summary>
	/// Last requested state, used by ShowHide to decide which way to toggle.
	/// </summary>
	protected bool m_switchPanel;

	public bool IsStartShow;

	public bool IsShow;

	/// <summary>
	/// Static, so it counts running animations across all panels; Update re-enables input only when
	/// it drops to zero or below.
	/// </summary>
	public static int PanelEasingCount = 0;

	/// <summary>
	/// True while this instance is animating and included in PanelEasingCount.
	/// </summary>
	protected bool IsExecute;

	public PanelEasingEvent callback;

	protected EasingMExecMode execMode;

	/// <summary>
	/// Seconds elapsed in the current animation, reset by ExecStart.
	/// </summary>
	protected float timeCount;

	/// <summary>
	/// hidePos, showPos and movePos all read m_target, which is built here only when targetObject0
	/// is assigned.
	/// </summary>
	protected virtual void Awake()
	{
		if (m_eventSystem == null)
		{
			m_eventSystem = EventSystem.current;
		}
		if (targetObject0 != null)
		{
			m_target = new TagetData(targetObject0);
			if (targetObject0zero)
			{
				m_target.position = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// A panel that does not start shown is snapped to its hidden pose without invoking callback.
	/// </summary>
	protected void Start()
	{
		IsExecute = false;
		if (IsStartShow)
		{
			Show();
		}
		else
		{
			hidePos();
		}
	}

	/// <summary>
	/// If an animation is still running, its count is released here, so interrupting it with a new
	/// Show or Hide does not leave PanelEasingCount too high.
	/// </summary>
	protected void ShowHideBegin()
	{
		if (IsEventActiveShow)
		{
			EventSystem.current.SetSelectedGameObject(null);
			m_eventSystem.enabled = false;
		}
		if (IsExecute)
		{
			IsExecute = false;
			PanelEasingCount--;
		}
	}

	/// <summary>
	/// On the immediate path the callback fires and the EventSystem is re-enabled at once, whatever
	/// IsEventActiveShow is; otherwise ExecStart places the panel in its hidden pose, restarts the
	/// timer, and the animation is counted.
	/// </summary>
	public virtual void Show()
	{
		ShowHideBegin();
		m_switchPanel = true;
		execMode = EasingMExecMode.Show;
		if (mode == EasingMoveSide.none || inTime <= 0f)
		{
			hidePos();
			showPos();
			callback.Invoke(arg0: true);
			m_eventSystem.enabled = true;
		}
		else
		{
			ExecStart(execMode);
			IsExecute = true;
			PanelEasingCount++;
		}
		// IsShow changes as soon as Show is called, before any animation finishes.
		IsShow = true;
	}

	/// <summary>
	/// Mirror of Show: starts from the resting pose and ends in the hidden one, reporting false to
	/// callback.
	/// </summary>
	public void Hide()
	{
		ShowHideBegin();
		m_switchPanel = false;
		execMode = EasingMExecMode.Hide;
		if (mode == EasingMoveSide.none || outTime <= 0f)
		{
			showPos();
			hidePos();
			callback.Invoke(arg0: false);
			m_eventSystem.enabled = true;
		}
		else
		{
			ExecStart(execMode);
			IsExecute = true;
			PanelEasingCount++;
		}
		IsShow = false;
	}

	/// <summary>
	/// Toggles on m_switchPanel, which Show and Hide keep in step; with a panel hidden at Start the
	/// flag is false, so the first call shows.
	/// </summary>
	public void ShowHide()
	{
		m_switchPanel = !m_switchPanel;
		if (m_switchPanel)
		{
			Show();
		}
		else
		{
			Hide();
		}
	}

	protected virtual void showPos()
	{
		m_target.SetPosition();
		m_target.SetScale();
		m_target.SetRotation();
	}

	/// <summary>
	/// Scale is reset to one first so a directional mode does not keep a shrunk scale. Example: Up
	/// with position (0, 0) and size (400, 300) gives anchoredPosition (0, 300). Rotation modes
	/// leave position and only add 180 degrees to one axis; none changes nothing but scale.
	/// </summary>
	protected virtual void hidePos()
	{
		m_target.transform.localScale = Vector3.one;
		switch (mode)
		{
		case EasingMoveSide.Up:
			m_target.transform.anchoredPosition = new Vector2(m_target.position.x, m_target.position.y + m_target.size.y);
			break;
		case EasingMoveSide.Right:
			m_target.transform.anchoredPosition = new Vector2(m_target.position.x + m_target.size.x, m_target.position.y);
			break;
		case EasingMoveSide.Down:
			m_target.transform.anchoredPosition = new Vector2(m_target.position.x, m_target.position.y - m_target.size.y);
			break;
		case EasingMoveSide.Left:
			m_target.transform.anchoredPosition = new Vector2(m_target.position.x - m_target.size.x, m_target.position.y);
			break;
		case EasingMoveSide.ZoomIn:
			m_target.transform.anchoredPosition = new Vector2(m_target.position.x, m_target.position.y + 720f);
			m_target.transform.localScale = new Vector2(0.3f, 0.3f);
			break;
		case EasingMoveSide.ZoomIn2:
			m_target.transform.anchoredPosition = new Vector2(m_target.position.x, m_target.position.y + 720f);
			m_target.transform.localScale = new Vector2(1f, 0f);
			break;
		case EasingMoveSide.XRotation180:
			m_target.tartget.transform.localEulerAngles = new Vector3(m_target.rotation.x + 180f, m_target.rotation.y, m_target.rotation.z);
			break;
		case EasingMoveSide.YRotation180:
			m_target.tartget.transform.localEulerAngles = new Vector3(m_target.rotation.x, m_target.rotation.y + 180f, m_target.rotation.z);
			break;
		case EasingMoveSide.ZRotation180:
			m_target.tartget.transform.localEulerAngles = new Vector3(m_target.rotation.x, m_target.rotation.y, m_target.rotation.z + 180f);
			break;
		}
	}

	/// <summary>
	/// Maps linear progress in 0..1 through the chosen easing curve; the default branch returns 1,
	/// the finished value.
	/// </summary>
	protected float getMoveEasing(float t, EasingMoveType mt, EasingType et)
	{
		float result = default(float);
		switch (mt)
		{
		case EasingMoveType.EaseIn:
			result = Easing.EaseIn(t, et);
			break;
		case EasingMoveType.EaseOut:
			result = Easing.EaseOut(t, et);
			break;
		case EasingMoveType.EaseInOut:
			result = Easing.EaseInOut(t, et);
			break;
		default:
			result = 1f;
			break;
		}
		return result;
	}

	protected void ExecStart(EasingMExecMode md)
	{
		switch (md)
		{
		case EasingMExecMode.Show:
			hidePos();
			timeCount = 0f;
			break;
		case EasingMExecMode.Hide:
			showPos();
			timeCount = 0f;
			break;
		}
	}

	/// <summary>
	/// The end check runs before the timer advances, so the frame that pushes timeCount past the
	/// duration still draws with progress clamped to 1. Example: inTime 0.5 with 0.2-second frames
	/// gives timeCount 0.2, 0.4, then 0.6 (drawn at progress 1), and the fourth call returns false.
	/// </summary>
	protected bool ExecCall(EasingMExecMode md)
	{
		if (timeCount > (md == EasingMExecMode.Hide ? outTime : inTime))
		{
			return false;
		}
		timeCount += Time.deltaTime;
		float duration = 0f;
		EasingMoveType easing = EasingMoveType.EaseIn;
		EasingType easingtype = EasingType.Linear;
		switch (md)
		{
		case EasingMExecMode.Show:
			duration = inTime;
			easing = inTypeMv;
			easingtype = inTypeEs;
			break;
		case EasingMExecMode.Hide:
			duration = outTime;
			easing = outTypeMv;
			easingtype = outTypeEs;
			break;
		}
		float progress = timeCount / duration;
		if (progress > 1f)
		{
			progress = 1f;
		}
		float rate = getMoveEasing(progress, easing, easingtype);
		movePos(md, progress, rate);
		return true;
	}

	/// <summary>
	/// When ExecCall reports the end, ExecEnd snaps to the exact final pose and fires callback
	/// before the count is released.
	/// </summary>
	private void Update()
	{
		if (IsExecute)
		{
			IsExecute = ExecCall(execMode);
			if (!IsExecute)
			{
				ExecEnd(execMode);
				PanelEasingCount--;
				if (IsEventActiveShow && PanelEasingCount <= 0)
				{
					m_eventSystem.enabled = true;
				}
			}
		}
	}

	protected void ExecEnd(EasingMExecMode md)
	{
		switch (md)
		{
		case EasingMExecMode.Show:
			showPos();
			callback.Invoke(arg0: true);
			break;
		case EasingMExecMode.Hide:
			hidePos();
			callback.Invoke(arg0: false);
			break;
		}
	}

	/// <summary>
	/// Show eases the offset from the panel size down to zero and Hide from zero up to the size.
	/// Example: Right with size.x 400 at rate 0.25 during Show gives offsetX 300, so x is
	/// position.x + 300. Rotation runs from 180 to 0 on show and from 0 to -180 on hide; -180 and
	/// the +180 that hidePos sets give the same orientation.
	/// </summary>
	protected virtual void movePos(EasingMExecMode md, float par, float rate)
	{
		float offsetX = 0f;
		float offsetY = 0f;
		float scale = 0f;
		float z = 0f;
		switch (md)
		{
		case EasingMExecMode.Show:
			offsetX = Mathf.Lerp(m_target.size.x, 0f, rate);
			offsetY = Mathf.Lerp(m_target.size.y, 0f, rate);
			break;
		case EasingMExecMode.Hide:
			offsetX = Mathf.Lerp(0f, m_target.size.x, rate);
			offsetY = Mathf.Lerp(0f, m_target.size.y, rate);
			break;
		}
		switch (md)
		{
		case EasingMExecMode.Show:
			z = Mathf.Lerp(180f, 0f, rate);
			break;
		case EasingMExecMode.Hide:
			z = Mathf.Lerp(0f, -180f, rate);
			break;
		}
		switch (mode)
		{
		case EasingMoveSide.Up:
			m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y + offsetY);
			break;
		case EasingMoveSide.Right:
			m_target.transform.anchoredPosition = new Vector3(m_target.position.x + offsetX, m_target.position.y);
			break;
		case EasingMoveSide.Down:
			m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y - offsetY);
			break;
		case EasingMoveSide.Left:
			m_target.transform.anchoredPosition = new Vector3(m_target.position.x - offsetX, m_target.position.y);
			break;
		// Position is held at rest throughout; the 720 offset and the 0.3 scale appear only in the
		// pose hidePos sets, while the animation scales between 0.5 and 1.
		case EasingMoveSide.ZoomIn:
			switch (md)
			{
			case EasingMExecMode.Show:
				Mathf.Lerp(0f, 1f, par);
				scale = Mathf.Lerp(0.5f, 1f, rate);
				break;
			case EasingMExecMode.Hide:
				Mathf.Lerp(1f, 0f, par);
				scale = Mathf.Lerp(1f, 0.5f, rate);
				break;
			}
			m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y);
			m_target.transform.localScale = new Vector3(scale, scale, 1f);
			break;
		// Only the y scale changes, from 0 to 1 on show and back on hide, with x fixed at 1.
		case EasingMoveSide.ZoomIn2:
			switch (md)
			{
			case EasingMExecMode.Show:
				scale = Mathf.Lerp(0f, 1f, rate);
				break;
			case EasingMExecMode.Hide:
				scale = Mathf.Lerp(1f, 0f, rate);
				break;
			}
			m_target.transform.anchoredPosition = new Vector3(m_target.position.x, m_target.position.y);
			m_target.transform.localScale = new Vector3(1f, scale, 1f);
			break;
		case EasingMoveSide.XRotation180:
			m_target.tartget.transform.localEulerAngles = new Vector3(m_target.rotation.x + z, m_target.rotation.y, m_target.rotation.z);
			break;
		case EasingMoveSide.YRotation180:
			m_target.tartget.transform.localEulerAngles = new Vector3(m_target.rotation.x, m_target.rotation.y + z, m_target.rotation.z);
			break;
		case EasingMoveSide.ZRotation180:
			m_target.tartget.transform.localEulerAngles = new Vector3(m_target.rotation.x, m_target.rotation.y, m_target.rotation.z + z);
			break;
		}
	}
}
