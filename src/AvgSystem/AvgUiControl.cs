/*
 * Drives the on-screen side of a dialogue scene. It holds the message window, the fixed image and
 * effect layers, the canvas UI, the log, the choice selector and the data controller, and binds
 * them by name through the base class's CheckComponents and CheckHierarchy. Show, hide and toggle
 * requests take effect only while AvgDataControl.stageStatus is clickWaits. Each wait method sets
 * a mode on the canvas UI and decides whether the window's mark image is visible. Pointer clicks
 * go to the data controller, and mouse-wheel movement is turned into synthetic clicks on other UI
 * objects.
 */
using CoreSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace AvgSystem
{
    public class AvgUiControl : ComponentsControlBase ,IScrollHandler
    {
        [SerializeField]
        AvgWindowHandler m_CanvasWindow;
        public AvgWindowHandler CanvasWindow { get { return m_CanvasWindow; } }

        [SerializeField]
        Image m_CanvasFixImage;
        public Image CanvasFixImage { get { return m_CanvasFixImage; } }

        [SerializeField]
        RawImage m_CanvasFixEffect;
        public RawImage CanvasFixEffect { get { return m_CanvasFixEffect; } }

        [SerializeField]
        AvgCanvasUIHandler m_CanvasUi;
        public AvgCanvasUIHandler CanvasUi { get { return m_CanvasUi; } }

        /// <summary>
        /// Neither ResetControlComponents nor SetControlComponents touches this field or m_autoBar,
        /// so both keep whatever was assigned in the Inspector.
        /// </summary>
        [SerializeField]
        SaveLoadControl m_SaveLoadHandler;
        public SaveLoadControl SaveLoadHandler { get { return m_SaveLoadHandler; } }

        [SerializeField]
        AvgCanvasLogControl m_AvgCanvasLogHandler;
        public AvgCanvasLogControl AvgCanvasLogHandler { get { return m_AvgCanvasLogHandler; } }

        [SerializeField]
        AvgDataControl m_avgDataControlHandler;
        public AvgDataControl avgDataControlHandler { get { return m_avgDataControlHandler; } }

        [SerializeField]
        Image m_autoBar;
        /// <summary>
        /// While the bar Image is disabled, reads return 0 and writes are dropped. For example,
        /// setting 0.5 on a disabled bar leaves its fill unchanged, and reading it gives 0.
        /// </summary>
        public float autoBarFillAmount { get { if (m_autoBar.enabled) { return m_autoBar.fillAmount; } return 0; } set { if (m_autoBar.enabled) { m_autoBar.fillAmount = value; } } }

        [SerializeField]
        AvgCanvasSelectHandler m_CanvasSelect;
        public AvgCanvasSelectHandler CanvasSelect { get { return m_CanvasSelect; } }

        private void Start()
        {

        }

        bool controlSkip = false;

        private void Update()
        {
        }

        /// <summary>
        /// Clears the seven references that SetControlComponents resolves, then calls it, so each
        /// lookup starts from null rather than from a stale reference.
        /// </summary>
        public override void ResetControlComponents()
        {
            m_CanvasFixImage = null;
            m_CanvasWindow = null;
            m_CanvasFixEffect = null;
            m_CanvasUi = null;
            m_AvgCanvasLogHandler = null;
            m_CanvasSelect = null;
            m_avgDataControlHandler = null;
            SetControlComponents();
        }

        public override void SetControlComponents()
        {
            m_CanvasFixImage = CheckComponents(m_CanvasFixImage, "FixImage");
            m_CanvasWindow = CheckComponents(m_CanvasWindow, "WindowHandler");
            m_CanvasFixEffect = CheckComponents(m_CanvasFixEffect, "FixEffect");
            m_CanvasUi = CheckComponents(m_CanvasUi, "CanvasUIHandler");
            m_AvgCanvasLogHandler = CheckComponents(m_AvgCanvasLogHandler, "CanvasLogControl");
            m_CanvasSelect = CheckComponents(m_CanvasSelect, "SelectHandler");
            // The data controller is found with CheckHierarchy under "avgPlayer", not with a child
            // name like the other references.
            m_avgDataControlHandler = CheckHierarchy<AvgDataControl>(m_avgDataControlHandler, "avgPlayer");
        }



        /// <summary>
        /// Sets the inherited isShow flag and activates both the window and the canvas UI. No stage
        /// check is made here; OnWindowShow and windowShowHide add that check.
        /// </summary>
        public void windowShow()
        {
            isShow = true;
            m_CanvasWindow.gameObject.SetActive(true);
            CanvasUi.gameObject.SetActive(true);
        }

        public void windowHide()
        {
            isShow = false;
            m_CanvasWindow.gameObject.SetActive(false);
            CanvasUi.gameObject.SetActive(false);
        }

        /// <summary>
        /// Outside clickWaits the request is silently ignored.
        /// </summary>
        public void OnWindowShow()
        {
            if (AvgDataControl.stageStatus == AvgDataControl.StageStatus.clickWaits)
                windowShow();
        }

        public void OnWindowHide()
        {
            if (AvgDataControl.stageStatus == AvgDataControl.StageStatus.clickWaits)
                windowHide();
        }

        /// <summary>
        /// The toggle follows the isShow flag rather than the objects' active state. onClick's
        /// right-button branch deactivates the same objects without changing isShow.
        /// </summary>
        public void windowShowHide()
        {
            if (AvgDataControl.stageStatus == AvgDataControl.StageStatus.clickWaits)
            {
                if (!isShow)
                    windowShow();
                else
                    windowHide();
            }
        }

        /// <summary>
        /// Replaces the window image's colour with white at alpha al, so any earlier tint is lost.
        /// It does the same thing as AvgWindowHandler.SetWindowAlpha.
        /// </summary>
        public void SetWindowAlpha(float al)
        {
            m_CanvasWindow.CanvasWindowImage.color = new Color(1, 1, 1, al);
        }

        /// <summary>
        /// Of the six mode setters that follow, only Wait and Select show the mark image. Skip,
        /// Auto, None and Text hide it.
        /// </summary>
        public void onClickWait()
        {
            CanvasUi.SetModes(AvgCanvasUIHandler.ModeType.Wait);
            m_CanvasWindow.markImage.enabled = true;
        }

        public void onClickSelectWait()
        {
            CanvasUi.SetModes(AvgCanvasUIHandler.ModeType.Select);
            m_CanvasWindow.markImage.enabled = true;
        }

        public void onClickSkipWait()
        {
            CanvasUi.SetModes(AvgCanvasUIHandler.ModeType.Skip);
            m_CanvasWindow.markImage.enabled = false;
        }

        public void onClickAutoWait()
        {
            CanvasUi.SetModes(AvgCanvasUIHandler.ModeType.Auto);
            m_CanvasWindow.markImage.enabled = false;
        }

        public void NoneWaits()
        {
            CanvasUi.SetModes(AvgCanvasUIHandler.ModeType.None);
            m_CanvasWindow.markImage.enabled = false;
        }

        public void onClickTextWait()
        {
            CanvasUi.SetModes(AvgCanvasUIHandler.ModeType.Text);
            m_CanvasWindow.markImage.enabled = false;
        }

        /// <summary>
        /// Clicks are ignored in None mode. The right button hides the window and canvas UI without
        /// updating isShow, and any other button advances through avgDataControlHandler.onClick.
        /// </summary>
        public void onClick(coreButtonEventData ev)
        {
            if (CanvasUi.mode != AvgCanvasUIHandler.ModeType.None)
            {

                if (ev.eventData.button == PointerEventData.InputButton.Right)
                {
                    m_CanvasWindow.gameObject.SetActive(false);
                    CanvasUi.gameObject.SetActive(false);
                }
                else
                {
                    avgDataControlHandler.onClick();
                }
            }
        }
        public void onSkipMode()
        {
            avgDataControlHandler.onSkipMode();
        }
        public void onAutoMode()
        {
            avgDataControlHandler.onAutoMode();
        }

        /// <summary>
        /// Returns the fixed image and effect layers to a blank state: each is disabled, its sprite
        /// or texture is dropped, and its local position, scale and rotation are reset to identity.
        /// The message window and the choice selector are then cleared as well.
        /// </summary>
        public void SetClear()
        {

            m_CanvasFixImage.enabled = false;
            m_CanvasFixImage.sprite = null;
            m_CanvasFixImage.transform.localPosition = Vector3.zero;
            m_CanvasFixImage.transform.localScale = Vector3.one;
            m_CanvasFixImage.transform.localEulerAngles = Vector3.zero;

            m_CanvasFixEffect.enabled = false;
            m_CanvasFixEffect.texture = null;
            m_CanvasFixEffect.transform.localPosition = Vector3.zero;
            m_CanvasFixEffect.transform.localScale = Vector3.one;
            m_CanvasFixEffect.transform.localEulerAngles = Vector3.zero;

            m_CanvasWindow.SetClear();
            m_CanvasSelect.selectReset();

        }

        /// <summary>
        /// Acts only when CoreModal.checkModal("avgPlayer") passes and the stage is waiting for a
        /// click. A wheel delta of y = -1 clicks the lock panel, y = +1 clicks the object at
        /// "SystemButton/LogButton", and y = 0 does nothing.
        /// </summary>
        public void OnScroll(PointerEventData eventData)
        {
            if (!CoreModal.checkModal("avgPlayer"))
                return;
            if (AvgDataControl.stageStatus != AvgDataControl.StageStatus.clickWaits)
                return;
            Vector2 scroll = eventData.scrollDelta;
            if (scroll.y < 0)
            {

                ExecuteEvents.Execute(m_CanvasUi.m_Lockpanel.gameObject,
                    new PointerEventData(EventSystem.current),
                    ExecuteEvents.pointerClickHandler);
            }
            else if (scroll.y > 0)
            {
                // The log button is looked up by its hierarchy path on every upward scroll, not
                // cached.
                ExecuteEvents.Execute(GameObject.Find("SystemButton/LogButton"),
                    new PointerEventData(EventSystem.current),
                    ExecuteEvents.pointerClickHandler);
            }
        }
    }
}
