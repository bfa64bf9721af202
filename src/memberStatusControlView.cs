/*
 * A lighter member-list screen built on the same state machine, using a membersViewSelecter
 * instead of the full panel set. Start opens it at once. Show clears the shared
 * memberStatusControl.selectId and runs state 0. Hide and OnDungeonHide run state 5, which
 * notifies the listeners and then deactivates the object. Unlike memberStatusControl it does not
 * track isMotion, and states 3 and 4 play the same view mode 4 and differ only in the name they
 * report.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class memberStatusControlView : memberStatusControlBase,IShowHideHandler
{
    /*
    0 : Main
    1 : Status(___panel)
    2 : Exchenge
    3 : Main(in the member selected)
    4 : Res(memberBar)(in the memberbar)
    5 :Close all
    */


    [SerializeField]
    public membersViewSelecter membersview;

    
    public override void ResetControlComponents()
    {
        membersview = null;


        SetControlComponents();
    }


    public override void SetControlComponents()
    {
        membersview = this.CheckComponents(membersview, "memberPanelSelecterPrefab");

    }



    void Awake()
    {
    }

    void Start()
    {
        Show();
    }

    void Update()
    {
    }


    /// <summary>
    /// The object is activated before SetStatusState because Unity cannot start a coroutine on an
    /// inactive GameObject.
    /// </summary>
    public void Show()
    {
        memberStatusControl.selectId = -1;
        membersview.SetSelectUpdate();


        this.gameObject.SetActive(true);
        SetStatusState(0);
    }
    public void Hide()
    {
        SetStatusState(5);
    }


    /// <summary>
    /// Stores the clicked slot's character in the shared selectId before closing;
    /// memberStatusControl.initMotion0d later maps it back to a slot with FindIndex.
    /// </summary>
    public void OnDungeonHide(CoreSystem.coreButtonEventData ev)
    {
        int dno = (int)ev.selectTarget.GetComponent<CoreSystem.coreDrugExpander>().DragData;
        memberStatusControl.selectId = gameDatas.Instance.userData.PlayerPartyData.member[dno];
        SetStatusState(5);

    }


    /// <summary>
    /// Same transition pattern as memberStatusControl, except that isMotion is not set.
    /// </summary>
    protected override IEnumerator initMotion0()
    {
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;




        membersview.onViewMode(0);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));

        membersview.onViewModeend(0);
        showStateChangeEnd("Show");
        this.gameObject.GetComponent<Canvas>().pixelPerfect = true;
        canvasGroup.blocksRaycasts = true;

    }



    protected override IEnumerator initMotion1()
    {
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;

        membersview.onViewMode(1);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));
        membersview.onViewModeend(1);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));



        showStateChangeEnd("ShowStatus");

        this.gameObject.GetComponent<Canvas>().pixelPerfect = true;
        canvasGroup.blocksRaycasts = true;
    }



    protected override IEnumerator initMotion2()
    {
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;

        membersview.onViewMode(2);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));




        membersview.onViewModeend(2);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));





        showStateChangeEnd("ShowStatusExchange");

        this.gameObject.GetComponent<Canvas>().pixelPerfect = true;
        canvasGroup.blocksRaycasts = true;
    }


    /// <summary>
    /// Uses view mode 4, the same as initMotion4; only the reported state name differs.
    /// </summary>
    protected override IEnumerator initMotion3()
    {
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;

        membersview.onViewMode(4);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));





        membersview.onViewModeend(4);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));


        showStateChangeEnd("HideStatusExchange");

        this.gameObject.GetComponent<Canvas>().pixelPerfect = true;
        canvasGroup.blocksRaycasts = true;
    }


    protected override IEnumerator initMotion4()
    {
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;



        membersview.onViewMode(4);





        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));

        membersview.onViewModeend(4);
        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));

        showStateChangeEnd("HideStatus");
        this.gameObject.GetComponent<Canvas>().pixelPerfect = true;
        canvasGroup.blocksRaycasts = true;

    }




    /// <summary>
    /// Both events fire before SetActive(false), so listeners still see the object active;
    /// deactivating the object also stops its running coroutines.
    /// </summary>
    protected override IEnumerator initMotion5()
    {
        canvasGroup.blocksRaycasts = false;
        this.gameObject.GetComponent<Canvas>().pixelPerfect = false;

        membersview.onViewMode(5);

        yield return new WaitForSeconds(UIMod.Settings.Instance.Duration(0.5f));




        showStateChangeEnd("HideAll");
        if (OnEndEvent != null)
        {
            this.OnEndEvent("HideAll");
        }


        this.gameObject.SetActive(false);

    }

}
