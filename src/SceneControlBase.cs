/*
 * Abstract base for each scene's own controller. SceneControl calls Show, ShowEnd, Hide and
 * HideEnd in that order during transitions. The two properties find the scene's SceneControl and
 * SideMenuControl on first use and cache them, searching again only while the cached value is
 * null.
 */
using UnityEngine;
using DG.Tweening;
using CoreSystem;
using Resource;
using UnityEngine.UI;

/// <summary>
/// シーン固有オブジェクト
/// </summary>
public abstract class SceneControlBase : ComponentsControlBase
{
    /// <summary>シーンをコントロールするオブジェクト.</summary>
    protected SceneControl m_sceneControl;

    /// <summary>メニューをコントロールするオブジェクト.</summary>
    protected SideMenuControl m_sideMenuControl;

    public SceneControl sceneControl
    {
        get
        {
            if (m_sceneControl == null)
            {
                // FindObjectOfType searches the whole scene, so caching it avoids repeating that
                // search on every access.
                m_sceneControl = FindObjectOfType<SceneControl>();
            }
            return m_sceneControl;
        }
    }

    public SideMenuControl sideMenuControl
    {
        get
        {
            if (m_sideMenuControl == null)
            {
                m_sideMenuControl = FindObjectOfType<SideMenuControl>();
            }
            return m_sideMenuControl;
        }
    }

    /// <summary>
    /// 表示
    /// </summary>
    public abstract void Show();

    /// <summary>
    /// 表示完了
    /// </summary>
    public abstract void ShowEnd();

    /// <summary>
    /// 消す
    /// </summary>
    public abstract void Hide();

    /// <summary>
    /// 消し終わった
    /// </summary>
    public abstract void HideEnd();
}
