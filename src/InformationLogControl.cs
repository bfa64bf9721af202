/*
 * Keeps a stacked on-screen log of text lines. QueueDialog stores text, and Update takes one entry
 * per frame while startCue is on and no removal is running. ShowDialog clones m_LogLine under
 * m_LogLines and hands the entry to the clone's InformationLogHandler. When nothing is dequeued
 * and no line is sliding in (static moveLogs is 0), LogTimeOut starts a removal once the oldest
 * line has timed out. ClearLog and ClearCue stop that removal and then empty the lines or the
 * queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class InformationLogControl : ComponentsControlBase
{
    #region

    public class DialogQueueData
    {
        public string text;
        public DialogQueueData(string t)
        {
            text = t;
        }
    }

    #endregion

    #region protected members

    [SerializeField] private GameObject m_LogLine;
    [SerializeField] private GameObject m_LogLines;

    #endregion


    #region public members

    private List<GameObject> Logs = new List<GameObject>();
    public float TimeOut = 5.0f;
    /// <summary>
    /// Static, so every handler's slide-in adds to one shared count; while it is above 0, timeouts
    /// are not checked.
    /// </summary>
    public static int moveLogs = 0;
    public bool isRight;

    private Queue<DialogQueueData> DialogQueue = new Queue<DialogQueueData>();
	public bool startCue = true;
	/// <summary>
	/// Holds the running LogTimeOutMotion; non-null means a removal is in progress, which blocks
	/// new lines and further removals.
	/// </summary>
	private System.Collections.IEnumerator coroutine;

    #endregion

    #region public methods

    public override void ResetControlComponents()
    {
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
    }
#endregion

    #region private methods

    private void Awake()
    {
        m_isShow = true;
        coroutine = null;
    }

    private void OnDestroy()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

	public void ClearLog()
	{
		// Stopping the coroutine partway leaves the container tween and isMotion set, so both are
		// reset here.
		if(coroutine != null)
		{
			StopCoroutine(coroutine);
			isMotion = false;
			m_LogLines.GetComponent<RectTransform>().DOKill();
			m_LogLines.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		}
		coroutine = null;

		for(int i=0;i<Logs.Count;i++)
		{
			Destroy(Logs[i]);
		}
		Logs.Clear();
		moveLogs = 0;
	}

	public void ClearCue()
	{
		if(coroutine != null)
		{
			StopCoroutine(coroutine);
			isMotion = false;
			m_LogLines.GetComponent<RectTransform>().DOKill();
			m_LogLines.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		}
		coroutine = null;

		DialogQueue.Clear();
	}

    public void QueueDialog(string t)
    {
        DialogQueue.Enqueue(new DialogQueueData(t));
    }

    public void ShowDialog(InformationLogControl.DialogQueueData eq)
    {
        GameObject cloneLog;
        InformationLogHandler handler;
        cloneLog = Instantiate(m_LogLine) as GameObject;
        cloneLog.transform.SetParent(m_LogLines.transform);
        // The count before Add gives the names log0, log1 and so on; the count after Add is the
        // row passed to Show, so the first line sits at row 1.
        cloneLog.name = "log" + Logs.Count;
        Logs.Add(cloneLog);
        handler = cloneLog.GetComponent<InformationLogHandler>();
        handler.isRight = isRight;
        handler.TimeOut = TimeOut;
        handler.Show(eq, Logs.Count);
    }

	public void LogTimeOut()
	{
		// Update calls this only when Logs is non-empty, which reading Logs[0] requires.
		if( ( coroutine == null ) && Logs[0].GetComponent<InformationLogHandler>().isTimeOut )
		{
			this.coroutine = LogTimeOutMotion();
			StartCoroutine(this.coroutine);
		}
	}

    private System.Collections.IEnumerator LogTimeOutMotion()
    {
		if(!isMotion){
			isMotion = true;
			if (Logs.Count > 0) {
				Logs[0].GetComponent<InformationLogHandler>().Hide();
			}
		    // Slides the whole container up one row while the oldest line fades. After the wait
		    // the container snaps back and each remaining line moves up 24 on its own, so the
		    // shift is kept.
		    m_LogLines.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 24), 0.3f).SetEase(Ease.Linear);
		    yield return new WaitForSeconds(0.3f);
			if (Logs.Count > 0) {
				Destroy(Logs[0]);
				Logs.RemoveAt(0);
			}
		    m_LogLines.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		    for (int i = 0; i < Logs.Count; i++)
		    {
		        Logs[i].GetComponent<InformationLogHandler>().SideDown();
		    }
			this.coroutine = null;
			isMotion = false;
		}
    }

    // Update is called once per frame
    void Update()
    {
        if (DialogQueue.Count > 0 && startCue && this.coroutine == null)
        {
            InformationLogControl.DialogQueueData eq;
            eq = DialogQueue.Dequeue();
            ShowDialog(eq);
        }
        else if( Logs.Count > 0 && moveLogs == 0 && this.coroutine == null)
        {
            LogTimeOut();
        }
    }

    #endregion
}
