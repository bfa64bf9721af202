using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Stack of the controls that own the input. The top one is the modal; with an empty stack nobody
/// holds it and every check passes.
/// </summary>
public static class CoreModal
{
    static List<MonoBehaviour> m_modals = new List<MonoBehaviour>();

    /// <summary>
    /// Puts the owner on top; an owner already in the stack moves to the top.
    /// </summary>
    public static void setModal(MonoBehaviour owner)
    {
        m_modals.Remove(owner);
        m_modals.Add(owner);
    }

    /// <summary>
    /// Takes the owner out wherever it is, so the one below becomes the modal again.
    /// </summary>
    public static void restorModal(MonoBehaviour owner)
    {
        m_modals.RemoveAll(a => a == owner);
    }

    public static void resetModal()
    {
        m_modals.Clear();
    }

    public static bool checkModal(MonoBehaviour owner)
    {
        MonoBehaviour top = topModal();
        return top == null || top == owner;
    }

    /// <summary>
    /// Checks by the name of the owner's object, e.g. "avgPlayer".
    /// </summary>
    public static bool checkModal(string name)
    {
        MonoBehaviour top = topModal();
        return top == null || top.gameObject.name == name;
    }

    /// <summary>
    /// Clicks the button found at path under the object, as a right click does for Close/Return.
    /// </summary>
    public static void rightClickButtonEvent(GameObject go, string path)
    {
        Transform t = go.transform.Find(path);
        if (t != null)
        {
            clickButton(t.gameObject);
        }
    }

    /// <summary>
    /// Same, with the button found by its path in the scene.
    /// </summary>
    public static void rightClickButtonEvent(string path)
    {
        GameObject target = GameObject.Find(path);
        if (target != null)
        {
            clickButton(target);
        }
    }

    static void clickButton(GameObject target)
    {
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        pointer.button = PointerEventData.InputButton.Left;
        ExecuteEvents.Execute<IPointerClickHandler>(target, pointer, ExecuteEvents.pointerClickHandler);
    }

    /// <summary>
    /// Owners destroyed with their scene drop out of the stack.
    /// </summary>
    static MonoBehaviour topModal()
    {
        m_modals.RemoveAll(a => a == null);
        return m_modals.Count > 0 ? m_modals[m_modals.Count - 1] : null;
    }
}
