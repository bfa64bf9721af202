using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using CoreSystem;

/// <summary>
/// Base of the screen controls. Each control names its parts in SetControlComponents through the
/// Check* lookups: a reference already set (serialized) is kept, and only a missing one is looked
/// up by path under this object, then by name in the scene.
/// </summary>
public abstract class ComponentsControlBase : MonoBehaviour
{
    /// <summary>
    /// Callback with the name of the event that ended, e.g. "Hide".
    /// </summary>
    public delegate void CallBakEndEvent(string name);

    /// <summary>
    /// True from ShowInit until HideEndInit.
    /// </summary>
    protected bool m_isShow = false;

    /// <summary>
    /// True while a show or hide motion runs.
    /// </summary>
    public bool isMotion = false;

    /// <summary>
    /// anchoredPosition kept by StorPosition.
    /// </summary>
    protected Vector2 m_storPosition;

    private dialogControl m_dialogcontrol;
    private InformationLogControl m_informationLogControl;

    public bool isShow
    {
        get { return m_isShow; }
        set { m_isShow = value; }
    }

    public CanvasGroup canvasGroup
    {
        get { return GetComponent<CanvasGroup>(); }
    }

    public RectTransform rectTransform
    {
        get { return GetComponent<RectTransform>(); }
    }

    /// <summary>
    /// The persistent sound manager; null until one has woken.
    /// </summary>
    public SoundManager5 soundManager
    {
        get { return SoundManager5.Instance; }
    }

    /// <summary>
    /// Found in the scene on first use and cached, like SceneControlBase.sceneControl.
    /// </summary>
    public dialogControl dialogcontrol
    {
        get
        {
            if (m_dialogcontrol == null)
            {
                m_dialogcontrol = FindObjectOfType<dialogControl>();
            }
            return m_dialogcontrol;
        }
    }

    public InformationLogControl informationLogControl
    {
        get
        {
            if (m_informationLogControl == null)
            {
                m_informationLogControl = FindObjectOfType<InformationLogControl>();
            }
            return m_informationLogControl;
        }
    }

    /// <summary>
    /// Clears the references and looks them all up again.
    /// </summary>
    public abstract void ResetControlComponents();

    /// <summary>
    /// Looks up the references that are not set.
    /// </summary>
    public abstract void SetControlComponents();

    //***********************************************

    public T CheckComponents<T>(T obj, string path)
    {
        if (IsNull(obj))
        {
            return GetCheckComponents<T>(path);
        }
        return obj;
    }

    /// <summary>
    /// Without a path the component is taken from this object.
    /// </summary>
    public T CheckComponents<T>(T obj)
    {
        if (IsNull(obj))
        {
            return GetComponent<T>();
        }
        return obj;
    }

    /// <summary>
    /// The part found at path replaces obj; obj stays only when nothing is found.
    /// </summary>
    public T SetCheckComponents<T>(T obj, string path)
    {
        T ret = GetCheckComponents<T>(path);
        if (IsNull(ret))
        {
            return obj;
        }
        return ret;
    }

    public T GetCheckComponents<T>(string path)
    {
        return GetFrom<T>(FindPath(path));
    }

    public GameObject CheckGameObjects(GameObject obj, string path)
    {
        if (obj == null)
        {
            return SetCheckGameObjects(path);
        }
        return obj;
    }

    public GameObject SetCheckGameObjects(string path)
    {
        Transform t = FindPath(path);
        return t != null ? t.gameObject : null;
    }

    /// <summary>
    /// Prefabs are assets, so a missing one is loaded by its asset name.
    /// </summary>
    public GameObject CheckAttachPrefab(GameObject obj, string assetName)
    {
        if (obj == null)
        {
            return Resources.Load<GameObject>(assetName);
        }
        return obj;
    }

    public Sprite CheckAttachSprite(Sprite obj, string assetName)
    {
        if (obj == null)
        {
            return Resources.Load<Sprite>(assetName);
        }
        return obj;
    }

    public AudioMixer CheckAttachAudio(AudioMixer obj, string assetName)
    {
        if (obj == null)
        {
            return Resources.Load<AudioMixer>(assetName);
        }
        return obj;
    }

    /// <summary>
    /// Looks for the object named rootName anywhere in the scene, not under this object.
    /// </summary>
    public T CheckHierarchy<T>(T obj, string rootName)
    {
        if (IsNull(obj))
        {
            GameObject go = GameObject.Find(rootName);
            return go != null ? GetFrom<T>(go.transform) : default(T);
        }
        return obj;
    }

    public T CheckComponentInParent<T>(T obj)
    {
        if (IsNull(obj))
        {
            return GetComponentInParent<T>();
        }
        return obj;
    }

    //***********************************************

    /// <summary>
    /// Yes/No dialog whose callback runs only for Yes.
    /// </summary>
    public void DialogSelecterYes(string text, UnityAction<bool> callback)
    {
        dialogcontrol.QueueDialog(text, callback, dialogControl.Mode.Yes);
    }

    /// <summary>
    /// Message with an OK button.
    /// </summary>
    public void DialogSelecter(string text)
    {
        dialogcontrol.QueueDialog(text, null, dialogControl.Mode.Check);
    }

    public void StorPosition()
    {
        m_storPosition = rectTransform.anchoredPosition;
    }

    public void RestorPosition()
    {
        rectTransform.anchoredPosition = m_storPosition;
    }

    //***********************************************

    /// <summary>
    /// Before the show motion.
    /// </summary>
    protected void ShowInit()
    {
        m_isShow = true;
        isMotion = true;
    }

    /// <summary>
    /// After the show motion.
    /// </summary>
    protected void ShowEndInit()
    {
        isMotion = false;
    }

    /// <summary>
    /// Before the hide motion; still shown until HideEndInit.
    /// </summary>
    protected void HideInit()
    {
        isMotion = true;
    }

    /// <summary>
    /// After the hide motion.
    /// </summary>
    protected void HideEndInit()
    {
        m_isShow = false;
        isMotion = false;
    }

    //***********************************************

    /// <summary>
    /// A path under this object first, then an object of that name in the scene.
    /// </summary>
    private Transform FindPath(string path)
    {
        Transform t = transform.Find(path);
        if (t == null)
        {
            GameObject go = GameObject.Find(path);
            if (go != null)
            {
                t = go.transform;
            }
        }
        return t;
    }

    /// <summary>
    /// T may be GameObject itself as well as a component.
    /// </summary>
    private static T GetFrom<T>(Transform t)
    {
        if (t == null)
        {
            return default(T);
        }
        if (typeof(T) == typeof(GameObject))
        {
            return (T)(object)t.gameObject;
        }
        return t.GetComponent<T>();
    }

    /// <summary>
    /// Destroyed objects count as null here too.
    /// </summary>
    private static bool IsNull<T>(T obj)
    {
        if (obj is UnityEngine.Object)
        {
            return (obj as UnityEngine.Object) == null;
        }
        return obj == null;
    }
}
