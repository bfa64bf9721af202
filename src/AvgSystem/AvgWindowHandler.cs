/*
 * Manages the message window's name text, body text, mark image, face portrait and background
 * image, which are found under the "windowImage" child. Callers push a name, text, font size,
 * colours and images into it, and SetClear blanks them again. A hotkey toggles bold text for both
 * labels and saves the choice to UIMod.Settings, and OnEnable reapplies the saved style whenever
 * the window is activated.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AvgSystem
{
    public class AvgWindowHandler : ComponentsControlBase
    {
        [SerializeField]
        Text m_CanvasName;
		public Text CanvasName { get { return m_CanvasName; } }

        [SerializeField]
        Text m_CanvasText;
		public Text CanvasText { get { return m_CanvasText; } }

        [SerializeField]
        Image m_markImage;
		public Image markImage { get { return m_markImage; } }

        [SerializeField]
        Image m_CanvasFaceImage;
		public Image CanvasFaceImage { get { return m_CanvasFaceImage; } }

        [SerializeField]
        Image m_CanvasWindowImage;
		public Image CanvasWindowImage { get { return m_CanvasWindowImage; } }

        private void Start()
        {

        }

        private void Update()
        {
            // Polled once per frame. A press flips the persisted DialogBold setting, saves it, and
            // applies it immediately, so the change survives a reload.
            if (UIMod.HotKeys.DialogBold())
            {
                UIMod.Settings.Instance.DialogBold = !UIMod.Settings.Instance.DialogBold;
                UIMod.Settings.Instance.Save();
                UpdateBold(UIMod.Settings.Instance.DialogBold);
            }
        }

        /// <summary>
        /// Reapplies the saved bold style on each activation, so a toggle made while the window was
        /// inactive still shows up.
        /// </summary>
        private void OnEnable()
        {
            UpdateBold(UIMod.Settings.Instance.DialogBold);
        }

        /// <summary>
        /// Nulls all five references before resolving them again through SetControlComponents.
        /// </summary>
        public override void ResetControlComponents()
        {
            m_CanvasName = null;
            m_CanvasText = null;
            m_markImage = null;
            m_CanvasFaceImage = null;
            m_CanvasWindowImage = null;
            SetControlComponents();
        }

        public override void SetControlComponents()
        {
            // Paths are relative to this object, and the background image is the "windowImage"
            // node itself.
            m_CanvasName = CheckComponents(m_CanvasName, "windowImage/Name");
            m_CanvasText = CheckComponents(m_CanvasText, "windowImage/Text");
            m_markImage = CheckComponents(m_markImage, "windowImage/MarkImage");
            m_CanvasFaceImage = CheckComponents(m_CanvasFaceImage, "windowImage/FaceImage");
            m_CanvasWindowImage = CheckComponents(m_CanvasWindowImage, "windowImage");
        }

        /// <summary>
        /// Texts are emptied and their scale and rotation reset, but their position is left alone.
        /// The face is hidden, and the background stays enabled with no sprite. The final two calls
        /// set the same empty strings again.
        /// </summary>
        public void SetClear()
        {
            m_CanvasText.text = string.Empty;
            m_CanvasText.transform.localScale = Vector3.one;
            m_CanvasText.transform.localEulerAngles = Vector3.zero;

            m_CanvasName.text = string.Empty;
            m_CanvasName.transform.localScale = Vector3.one;
            m_CanvasName.transform.localEulerAngles = Vector3.zero;

            m_CanvasFaceImage.enabled = false;
            m_CanvasFaceImage.sprite = null;

            m_CanvasWindowImage.enabled = true;
            m_CanvasWindowImage.sprite = null;

            SetDialogName(string.Empty);
            SetDialogText(string.Empty);
        }

        /// <summary>
        /// A null obj leaves the window unchanged. Otherwise it sets the name, text, font size and
        /// both colours, each converted through toColor.
        /// </summary>
        public void SetTexts(avgViewTextData obj)
        {
            if (obj != null)
            {
                SetText(obj.name, obj.text);
                SetDialogTextSize(obj.textsize);
                CanvasText.color = obj.textcolor.toColor();
                CanvasName.color = obj.namecolor.toColor();
            }
        }

        public void SetText(string nam, string txt)
        {
            SetDialogName(nam);
            SetDialogText(txt);
        }

        public void SetWindowImage(string nam, binaryLoad.LoadType md)
        {
			binaryLoad.updatePng2Image(m_CanvasWindowImage, nam, 0.5f, 0.5f, md);
        }

        public void SetWindowAlpha(float al)
        {
            m_CanvasWindowImage.color = new Color(1, 1, 1, al);
        }

        /// <summary>
        /// The image is loaded whatever en is, so passing false loads the sprite but keeps the face
        /// hidden.
        /// </summary>
        public void SetFaceImage(string nam, binaryLoad.LoadType md, bool en)
        {
            binaryLoad.updatePng2Image(m_CanvasFaceImage, nam, 0.5f, 0.5f, md);
            m_CanvasFaceImage.enabled = en;
        }

        /// <summary>
        /// Applies one style to both the name and the body text, so they never differ in weight.
        /// </summary>
        void UpdateBold(bool bold)
        {
            var style = bold ? FontStyle.Bold : FontStyle.Normal;
            CanvasName.fontStyle = style;
            CanvasText.fontStyle = style;
        }

        public void SetDialogName(string name)
        {
            CanvasName.text = name;
        }

        public void SetDialogTextSize(int fontSize)
        {
            CanvasText.fontSize = fontSize;
        }

        public void SetDialogText(string text)
        {
            CanvasText.text = text;
        }
    }
}
