/*
 * Builds the nine slot views of a palette. drawItems destroys the previous instances. Then, for
 * each of the first nine SkillList entries whose Check() passes, it clones the viewItem prefab
 * under this panel and has its SkillViewHandler draw the skill. Each clone is named "pskill<i>",
 * carries i as DragData and is wired to this panel's drag and pointer events. SkillSetPanelHandler
 * depends on both the names and the indexes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
 
using CoreSystem;

public class SkillViewPanelHandler : ComponentsControlBase
{
    /// <summary>
    /// Prefab cloned once for each filled slot.
    /// </summary>
    public GameObject viewItem;

    //  インスタンス化した物置き場（ここから参照していじる場合も有り）
    private GameObject[] viewItems = new GameObject[9];

    //  ドラッグで移動させられるかいなか
    public bool interactable;
    /// <summary>
    /// interactable is copied to each slot's Button, and enableDrag to its drag expander.
    /// </summary>
    public bool enableDrag;

    //  引数付きイベント
    public coreButtonEvent EndDrag;
    public coreButtonEvent BeginDrag;
    public coreButtonEvent OnEnter;
    public coreButtonEvent OnExit;

    public override void ResetControlComponents()
    {
        viewItem = null;
        SetControlComponents();
    }

    //  コンポーネント設定（新規用）
    public override void SetControlComponents()
    {
        viewItem = CheckAttachPrefab( viewItem, "SkillViewPrefab" );
    }

    // Use this for initialization
    void Awake()
    {
        // DrugPlane is a static member of the closed generic base, so this setting applies to
        // every user of that type, not just this panel.
        coreDrugExpanderBase<coreButtonExpander, Button>.DrugPlane = "DrugPanel";
    }

    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    //  情報取得
    public void drawItems( List <SkillList> lsl )
    {
        // Old instances go first, so a slot emptied since the last draw disappears. lsl must hold
        // at least nine entries. A failing entry leaves a gap at its position.
        ResetInstanceItem();
        for ( int i = 0; i < 9; ++i )
        {
            SkillList skl = lsl[ i ];
            if ( skl.Check() )
            {
                SetInstanceItem( i );
                viewItems[ i ].GetComponent <SkillViewHandler>().DataDraw( skl.skillData );
            }
        }
    }

    public void ResetInstanceItem()
    {
        for ( int i = 0; i < 9; ++i )
        {
            if ( viewItems[ i ] != null )
            {
                Destroy( viewItems[ i ] );
            }
            viewItems[i] = null;
        }
    }

    //  インスタンス化
    public void SetInstanceItem( int i )
    {
        //  オブジェクトの生成（リソフォルダからロード・インスタンス化単体）
        viewItems[ i ] = Instantiate( viewItem ) as GameObject;
        viewItems[ i ].transform.SetParent( gameObject.transform );
        viewItems[ i ].transform.localScale = Vector3.one;
        viewItems[ i ].name = "pskill" + i.ToString();
        // Slots stack downward 36 units apart; slot 3 sits at y = -108.
        viewItems[ i ].GetComponent <RectTransform> ().anchoredPosition = new Vector2( 0.0f, -36 * i );

        //  ボタンを押さなくする
        viewItems[ i ].GetComponent <Button> ().interactable = interactable;
        viewItems[ i ].GetComponent <coreButtonExpander> ().DragData = i;
        viewItems[ i ].GetComponent <coreButtonExpander> ().enableClick = false;
        viewItems[ i ].GetComponent <coreButtonDrugExpander> ().enableDrag = enableDrag;

        viewItems[ i ].GetComponent <coreButtonDrugExpander> ().SetEndDrag( EndDrag );
        viewItems[ i ].GetComponent <coreButtonDrugExpander> ().SetBeginDrag( BeginDrag );
        viewItems[ i ].GetComponent <coreButtonExpander> ().SetEnter( OnEnter );
        viewItems[ i ].GetComponent <coreButtonExpander> ().SetExit( OnExit );

        // Enter and exit handling turns on only when listeners are set on the event in the
        // inspector, because GetPersistentEventCount does not count listeners added from code.
        viewItems[ i ].GetComponent <coreButtonExpander> ().enableEnter = OnEnter.GetPersistentEventCount() > 0;
        viewItems[ i ].GetComponent <coreButtonExpander> ().enableExit = OnExit.GetPersistentEventCount() > 0;

    }
}
