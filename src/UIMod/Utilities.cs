/*
 * Builds uGUI objects in code. CreateRectTransform makes a child that stretches over its parent,
 * and the button, scroll rect and scrollbar builders stack such children and add Text, Image,
 * Mask, ScrollRect and Scrollbar components. SetAnchorsAndPivot changes anchors and pivot while
 * keeping the rect where it is on screen: it restores localPosition after the anchor change, then
 * corrects anchoredPosition for each pivot axis against the bottom-left corner.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIMod
{
    public static class Utilities
    {
        /// <summary>
        /// The label text fills the button, and the plain white Image with no sprite is the graphic
        /// the Button tints on hover and press.
        /// </summary>
        public static Button CreateButton(string name, string label, Transform parent)
        {
            var button = CreateRectTransform(name, parent);
            var text = CreateRectTransform("Text", button);
            var textComponent = text.gameObject.AddComponent<Text>();
            textComponent.text = label;
            textComponent.color = Color.white;
            textComponent.fontStyle = FontStyle.Bold;
            textComponent.fontSize = 20;
            textComponent.alignment = TextAnchor.MiddleCenter;
            var outline = text.gameObject.AddComponent<Outline>();
            // Half-transparent black outline, offset one unit right and one down.
            outline.effectColor = new Color(0, 0, 0, 0.5f);
            outline.effectDistance = new Vector2(1f, -1f);
            var image = button.gameObject.AddComponent<Image>();
            image.sprite = null;
            image.color = Color.white;
            var result = button.gameObject.AddComponent<Button>();
            result.targetGraphic = image;
            return result;
        }

        /// <summary>
        /// The viewport fills the scroll rect and clips the content. The content is pinned to the
        /// top edge with zero height, so there is nothing to scroll until something gives it
        /// height.
        /// </summary>
        public static ScrollRect CreateScrollRect(string name = "EnchantScrollRect", Transform parent = null)
        {
            var transform = CreateRectTransform(name, parent);
            var viewport = CreateRectTransform("Viewport", transform);
            viewport.gameObject.AddComponent<Image>();
            // Mask needs a Graphic on the same object to define its area; with showMaskGraphic
            // false, that Image is hidden but still clips.
            viewport.gameObject.AddComponent<Mask>().showMaskGraphic = false;

            var content = CreateRectTransform("Content", viewport);
            content.anchorMin = new Vector2(0.0f, 1f);
            content.anchorMax = new Vector2(1f, 1f);
            content.sizeDelta = Vector2.zero;
            content.anchoredPosition = Vector2.zero;
            // A top pivot keeps the content's top edge fixed as its height grows downward.
            content.pivot = new Vector2(0.5f, 1f);

            var scrollRect = transform.gameObject.AddComponent<ScrollRect>();
            scrollRect.content = content;
            scrollRect.vertical = true;
            scrollRect.scrollSensitivity = 100;
            scrollRect.movementType = ScrollRect.MovementType.Clamped;
            scrollRect.verticalScrollbar = CreateScrollbar(transform);
            return scrollRect;
        }

        
        /// <summary>
        /// A strip 4 wide on the parent's right edge, 10 shorter than the parent, placed 16 in from
        /// the right and 5 down from the top.
        /// </summary>
        private static Scrollbar CreateScrollbar(Transform parent)
        {
            var scrollbar = CreateRectTransform("Scrollbar", parent);
            scrollbar.anchorMin = new Vector2(1f, 0f);
            scrollbar.anchorMax = new Vector2(1f, 1f);
            scrollbar.pivot = new Vector2(1f, 1f);
            scrollbar.anchoredPosition = new Vector2(-16f, -5f);
            scrollbar.sizeDelta = new Vector2(4f, -10f);

            var area = CreateRectTransform("Sliding Area", scrollbar);
            area.anchorMin = new Vector2(0.0f, 0.0f);
            area.anchorMax = new Vector2(1f, 1f);
            area.pivot = new Vector2(0.5f, 0.5f);
            // The sliding area is inset 10 on every side and the handle is outset 10 again, so a
            // handle spanning the whole area matches the scrollbar's own bounds.
            area.sizeDelta = new Vector2(-20f, -20f);
            area.anchoredPosition = Vector2.zero;

            var handle = CreateRectTransform("Handle", area);
            handle.anchorMin = new Vector2(0.0f, 0.0f);
            handle.anchorMax = new Vector2(1f, 1f);
            handle.pivot = new Vector2(0.5f, 0.5f);
            handle.sizeDelta = new Vector2(20f, 20f);
            handle.anchoredPosition = Vector2.zero;
            var handleImage = handle.gameObject.AddComponent<Image>();
            handleImage.color = new Color32(152, 86, 51, 255);

            var backgroundImage = scrollbar.gameObject.AddComponent<Image>();
            backgroundImage.color = new Color32(25, 25, 25, 255);
            var result = scrollbar.gameObject.AddComponent<Scrollbar>();
            result.targetGraphic = handleImage;
            result.handleRect = handle;
            // With BottomToTop, value 1 puts the handle at the top, matching content that starts
            // at the top.
            result.direction = Scrollbar.Direction.BottomToTop;
            result.value = 1f;
            return result;
        }

        /// <summary>
        /// SetParent runs before AddComponent&lt;RectTransform&gt;, which replaces the plain
        /// Transform. Anchors 0 to 1 with zero sizeDelta make the rect fill its parent exactly, and
        /// scale is reset because SetParent keeps world scale by default.
        /// </summary>
        public static RectTransform CreateRectTransform(string name, Transform parent)
        {
            var gameObject = new GameObject(name);
            gameObject.transform.SetParent(parent);
            var transform = gameObject.AddComponent<RectTransform>();
            transform.anchorMin = Vector2.zero;
            transform.anchorMax = Vector2.one;
            transform.sizeDelta = Vector2.zero;
            transform.anchoredPosition = Vector2.zero;
            transform.pivot = new Vector2(0, 1f);
            transform.localScale = Vector3.one;
            return transform;
        }

        /// <summary>
        /// Scratch buffer reused by every call; the corner is a struct copied out, so later calls
        /// do not alter an earlier result.
        /// </summary>
        private static Vector3[] s_Corners = new Vector3[4];

        /// <summary>
        /// Returns the bottom-left world corner, in the parent's local space, or in world space for
        /// a root object.
        /// </summary>
        private static Vector3 GetRectReferenceCorner(RectTransform rt)
        {
            rt.GetWorldCorners(s_Corners);
            if (!(rt.parent != null))
                return s_Corners[0];
            return rt.parent.InverseTransformPoint(s_Corners[0]);
        }

        /// <summary>
        /// Changing the pivot while anchoredPosition stays the same shifts the rect, so the corner
        /// difference is subtracted to put it back. Example: with width 100, moving pivot x from 0
        /// to 1 moves the corner by -100, so anchoredPosition.x grows by 100. The z part goes
        /// through the world position because anchoredPosition is 2D.
        /// </summary>
        private static void SetPivot(RectTransform rect, float value, int axis)
        {
            var reference = GetRectReferenceCorner(rect);
            var pivot = rect.pivot;
            pivot[axis] = value;
            rect.pivot = pivot;
            var corner = GetRectReferenceCorner(rect) - reference;
            rect.anchoredPosition -= (Vector2)corner;
            var position = rect.transform.position;
            position.z -= corner.z;
            rect.transform.position = position;
        }

        /// <summary>
        /// Uses top-left for both anchors and pivot.
        /// </summary>
        public static void SetAnchorsAndPivot(RectTransform rectTransform)
        {
            SetAnchorsAndPivot(rectTransform, new Vector2(0, 1), new Vector2(0, 1), new Vector2(0, 1));
        }

        /// <summary>
        /// Changing anchors keeps anchoredPosition and so moves the rect; restoring localPosition
        /// undoes that before the pivot is adjusted, x axis first and then y.
        /// </summary>
        public static void SetAnchorsAndPivot(RectTransform rectTransform, Vector2 anchorMin, Vector2 anchorMax, Vector2 pivot)
        {
            var position = rectTransform.localPosition;
            rectTransform.anchorMin = anchorMin;
            rectTransform.anchorMax = anchorMax;
            rectTransform.localPosition = position;
            SetPivot(rectTransform, pivot.x, 0);
            SetPivot(rectTransform, pivot.y, 1);
        }
    }
}
