// Stand-in for UnityEngine.EventSystems' EventSystem, with the host's click/drag/scroll entry points (engine stand-in, not the real engine).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Like Unity: enabled event systems, the first is current; a disabled one is not current.
        private static readonly List<EventSystem> s_Enabled = new List<EventSystem>();
        // Every event system that exists; when some exist but none is enabled, input is off.
        private static readonly List<EventSystem> s_All = new List<EventSystem>();

        // Double clicks: a press on the same handler within this many seconds counts up.
        private const float DoubleClickTime = 0.3f;
        private static GameObject s_LastPress;
        private static PointerEventData.InputButton s_LastButton;
        private static float s_LastPressTime;
        private static int s_LastClickCount;

        private GameObject m_CurrentSelected;

        public static EventSystem current
        {
            get
            {
                s_Enabled.RemoveAll(e => e == null);
                return s_Enabled.Count > 0 ? s_Enabled[0] : null;
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        protected override void Awake()
        {
            base.Awake();
            s_All.Add(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Enabled.Add(this);
        }

        protected override void OnDisable()
        {
            s_Enabled.Remove(this);
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            s_All.Remove(this);
            base.OnDestroy();
        }

        // False while the scene's event systems are all switched off (Unity then takes no input).
        private static bool InputOn()
        {
            s_All.RemoveAll(e => e == null);
            return s_All.Count == 0 || current != null;
        }

        // Like a raycast: an inactive object, one under a disabled canvas, or one whose canvas
        // groups let the pointer through cannot be hit.
        private static bool CanHit(GameObject go)
        {
            return go != null && go.activeInHierarchy && Canvas.Shows(go) && CanvasGroup.AllowsRaycasts(go);
        }

        private static PointerEventData NewPointer(GameObject over, PointerEventData.InputButton button)
        {
            PointerEventData data = new PointerEventData(current);
            data.button = button;
            data.position = over.transform.position;
            data.pressPosition = data.position;
            data.pointerEnter = over;
            RaycastResult hit = new RaycastResult();
            hit.gameObject = over;
            data.pointerCurrentRaycast = hit;
            return data;
        }

        public static bool Click(GameObject go)
        {
            return Click(go, PointerEventData.InputButton.Left);
        }

        // A click on go: runs IPointerClickHandler on the first object from go upwards that has
        // one (Button, Toggle and the game's handlers). True when some handler got it.
        public static bool Click(GameObject go, PointerEventData.InputButton button)
        {
            if (!CanHit(go) || !InputOn())
            {
                return false;
            }
            GameObject handler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (handler == null)
            {
                return false;
            }
            PointerEventData data = NewPointer(go, button);
            float now = Time.unscaledTime;
            if (handler == s_LastPress && button == s_LastButton && now - s_LastPressTime < DoubleClickTime)
            {
                data.clickCount = s_LastClickCount + 1;
            }
            else
            {
                data.clickCount = 1;
            }
            s_LastPress = handler;
            s_LastButton = button;
            s_LastPressTime = now;
            s_LastClickCount = data.clickCount;
            data.pointerPress = handler;
            ExecuteEvents.Execute(handler, data, ExecuteEvents.pointerClickHandler);
            return true;
        }

        // A left-button drag from `from` to `to`: begin/drag/end on from's drag handlers, with `to`
        // under the pointer while dragging and at the end (found once the drag has begun, as a
        // raycast would find what the begin showed). No click is sent.
        public static bool Drag(GameObject from, System.Func<GameObject> findTo)
        {
            if (!CanHit(from) || !InputOn())
            {
                return false;
            }
            PointerEventData data = NewPointer(from, PointerEventData.InputButton.Left);
            data.clickCount = 1;
            data.pointerPress = from;
            GameObject dragger = ExecuteEvents.GetEventHandler<IDragHandler>(from);
            if (dragger == null)
            {
                return false;
            }
            data.pointerDrag = dragger;
            ExecuteEvents.Execute(dragger, data, ExecuteEvents.beginDragHandler);
            data.dragging = true;

            GameObject to = findTo();
            RaycastResult hit = new RaycastResult();
            hit.gameObject = to;
            data.pointerCurrentRaycast = hit;
            data.pointerEnter = to;
            if (to != null)
            {
                data.position = to.transform.position;
            }
            ExecuteEvents.Execute(dragger, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(dragger, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            s_LastPress = null;
            return true;
        }

        // The mouse wheel over go; delta > 0 is a turn away from the user.
        public static bool Scroll(GameObject go, float delta)
        {
            if (!CanHit(go) || !InputOn())
            {
                return false;
            }
            PointerEventData data = NewPointer(go, PointerEventData.InputButton.Left);
            data.scrollDelta = new Vector2(0f, delta);
            return ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.scrollHandler) != null;
        }
    }
}
