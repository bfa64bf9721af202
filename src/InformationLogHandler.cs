/*
 * Animates one log line created by InformationLogControl. Show stores the data and runs ShowExec,
 * which sizes the line to its text and slides it into its row. After a further TimeOut seconds it
 * sets isTimeOut for the control to read. Hide fades the line's CanvasGroup out, and SideDown
 * moves the line up one 24-unit row once the line above is removed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class InformationLogHandler : ComponentsControlBase
{
    #region protected members

    [SerializeField] private Text m_Text;

    #endregion

    #region public members

    public InformationLogControl.DialogQueueData Data;
    public float TimeOut = 5.0f;
    public bool isTimeOut = false;
    public bool isRight;
    #endregion

    #region public methods

    public override void ResetControlComponents()
    {
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        m_Text = SetCheckComponents<Text>(m_Text, "Text");
    }
	#endregion

    #region private methods

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show(InformationLogControl.DialogQueueData dl, int c)
    {
        isTimeOut = false;
        Data = dl;
        StartCoroutine(ShowExec(c));
    }

    public void Hide()
    {
        isTimeOut = false;
        GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f).SetEase(Ease.Linear);
    }

    public void SideDown()
    {
        Vector2 p;
        p = GetComponent<RectTransform>().anchoredPosition;
        p.y += 24;
        GetComponent<RectTransform>().anchoredPosition = p;
    }

    private System.Collections.IEnumerator ShowExec(int c)
    {
        // The line counts in the control's static moveLogs from here until its slide is done, so
        // timeouts wait for lines still moving in.
        InformationLogControl.moveLogs++;
        m_Text.text = Data.text;
        // Waits one frame so the width read below follows the new text.
        yield return new WaitForEndOfFrame();
        float tgtPosX;
        float tgtPosY;
        float basPosX;
        float basPosY;
        Vector2 destsize;
        destsize.x = m_Text.GetComponent<RectTransform>().sizeDelta.x + 20;
        destsize.y = 24.0f;

        // Example: a text width of 100 and row 3 give a 120 by 24 line that slides from x 0 to x
        // -120 at y -72. With isRight set, it slides from x -1400 to x -1280.
        tgtPosX = destsize.x * -1;
        tgtPosY = (c) * 24 * -1;
        basPosX = 0;
        basPosY = basPosY = tgtPosY;

        if (isRight)
        {
            basPosX = -1280.0f - destsize.x;
            tgtPosX = -1280.0f;
        }

        GetComponent<RectTransform>().sizeDelta = destsize;
        GetComponent<RectTransform>().anchoredPosition = new Vector2(basPosX, basPosY);
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(tgtPosX, tgtPosY), 0.3f).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(0.4f);
        InformationLogControl.moveLogs--;
        yield return new WaitForSeconds(TimeOut);
        isTimeOut = true;
    }
    #endregion
}
