/*
 * Shared base for the member status screens. SetStatusState turns a state number from 0 to 5 into
 * the matching initMotion coroutine, which subclasses override with their own transitions; the
 * base versions end at once. showStateChangeEnd passes a state name to OnStateEvent when a
 * listener is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class memberStatusControlBase : ComponentsControlBase
{

    public CallBakEndEvent OnStateEvent;
    public CallBakEndEvent OnEndEvent;


    public override void ResetControlComponents()
    {
        SetControlComponents();
    }


    public override void SetControlComponents()
    {
    }



    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }


    /// <summary>
    /// Does nothing when no OnStateEvent listener is set.
    /// </summary>
    public void showStateChangeEnd(string s)
    {


        if (OnStateEvent != null)
        {
            OnStateEvent(s);
        }
    }

    /// <summary>
    /// Other numbers are ignored. The coroutine is started, not awaited, so this returns before the
    /// animation ends, and two calls in a row can run at the same time.
    /// </summary>
    public void SetStatusState(int m)
    {
        switch (m)
        {
            case 0:
                StartCoroutine(initMotion0());
                break;
            case 1:
                StartCoroutine(initMotion1());
                break;
            case 2:
                StartCoroutine(initMotion2());
                break;
            case 3:
                StartCoroutine(initMotion3());
                break;
            case 4:
                StartCoroutine(initMotion4());
                break;
            case 5:
                StartCoroutine(initMotion5());
                break;
            default:
                break;
        }
    }



    protected virtual IEnumerator initMotion0()
    {
        yield break;
    }
    protected virtual IEnumerator initMotion1()
    {
        yield break;
    }
    protected virtual IEnumerator initMotion2()
    {
        yield break;
    }
    protected virtual IEnumerator initMotion3()
    {
        yield break;
    }
    protected virtual IEnumerator initMotion4()
    {
        yield break;
    }
    protected virtual IEnumerator initMotion5()
    {
        yield break;
    }



}
