/*
 * Passes Unity's begin-drag, drag, end-drag and click callbacks on a UI element to UnityEvents set
 * in the inspector, so handlers can be wired in the editor. Pointer enter and exit are received
 * but ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using System;

using CoreSystem;

public class memberStatusDrugControl : MonoBehaviour, IPointerClickHandler,IEventSystemHandler,IPointerExitHandler, IPointerEnterHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{


    /// <summary>
    /// A concrete serializable subclass is needed because Unity's inspector does not serialize a
    /// generic UnityEvent&lt;T&gt; field directly.
    /// </summary>
    [Serializable]
    public class PointerEvent : UnityEvent<PointerEventData> { }
    public PointerEvent onBeginDrag;
    public PointerEvent onEndDrag;
    public PointerEvent onDrag;
    public PointerEvent onPointerClick;


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        onBeginDrag.Invoke(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        onEndDrag.Invoke(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        onDrag.Invoke(eventData);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onPointerClick.Invoke(eventData);
    }


    public void OnPointerEnter(PointerEventData eventData)
    {

    }
    public void OnPointerExit(PointerEventData eventData)
    {

    }



}
