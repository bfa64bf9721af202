/*
 * Drives the skill palette editor for the member at memberStatusControl.selectId. Each redraw
 * refreshes that character's current palette, syncs the tab toggles to the palette index and
 * passes its skill list to SkillViewPanel. Drag-end handlers change the palette: placing a skill
 * from the skill list, removing a slot dropped on "Panel", or swapping two slots. Every drag
 * handler that changes something redraws afterwards. Drop targets are recognised by the
 * "pskill<n>" names that SkillViewPanelHandler gives its slots. Slot 8 is kept for classification
 * 1 skills, and those skills go nowhere else.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using CoreSystem;

public class SkillSetPanelHandler : ComponentsControlBase , IDrawUpdateHandler
{
    [SerializeField] SkillViewPanelHandler SkillViewPanel;
    public ToggleGroup TabButtons;
    public SkillInfoHandler skillInfoHandler;

    public override void ResetControlComponents()
    {
        SetControlComponents();
    }

    //  コンポーネント設定（新規用）
    public override void SetControlComponents()
    {
        SkillViewPanel = SetCheckComponents <SkillViewPanelHandler>( this.SkillViewPanel, "itemPanel" );
        TabButtons = SetCheckComponents <ToggleGroup>( this.TabButtons, "Tab" );

        skillInfoHandler = CheckComponents <SkillInfoHandler>( skillInfoHandler, "infoPanel" );
    }

    void Awake ()
    {

    }

    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void ShowInfo( coreButtonEventData drugEvent )
    {
    }

    public void HideInfo( coreButtonEventData drugEvent )
    {
    }

    public void pageMoveInit()
    {
        drawItems();
    }

    public void pageMove( int n )
    {
        // The chosen tab index becomes the character's paletteId, so later redraws and drags act
        // on that palette.
        gameDatas.Instance.userData.CharaData[ memberStatusControl.selectId ].paletteId = n;
        drawItems();
    }

    public void setPageMoveInit( int n )
    {
        drawItems();
    }

    //  スキル情報を表示する
    public void drawItems()
    {
        // With selectId -1 the method returns early, and the view keeps whatever it showed last.
        if ( memberStatusControl.selectId == -1 )
        {
            return;
        }

        CharaDataSet cds = gameDatas.Instance.userData.CharaData[ memberStatusControl.selectId ];
        int pltId = cds.paletteId;
        cds.palette[ pltId ].PaletteRefresh();
        List <SkillList> slst = cds.palette[ pltId ].skills;

        // Three tab names are passed in order, and pltId selects which toggle is on.
        coreToggleExpander.SetToggleGroup( TabButtons, pltId, new string[]{ "skillA", "skillB", "skillC" } );
        SkillViewPanel.drawItems( slst );
    }

    //  見た目の更新
    public void OnDrawUpdate()
    {
        drawItems();
    }

    public void Show()
    {
        gameObject.SetActive( true );
        m_isShow = true;

        drawItems();
    }

    //  非表示化
    public void Hide()
    {
        if ( m_isShow )
        {
            m_isShow = false;
            gameObject.SetActive( false );
        }
    }

    //  スキル設定初期化
    public void OnResetPalette( coreButtonEventData ev )
    {
        // Only the palette currently shown is cleared.
        CharaDataSet cds = gameDatas.Instance.userData.CharaData[ memberStatusControl.selectId ];
        cds.palette[ cds.paletteId ].PaletteClear();
        drawItems();
    }

    //  OnDrugイベント
    public void OnSetEndDrag( coreButtonEventData ev )
    {
        if ( ev.selectTargetDrop == null )
        {
            return;
        }

        // A slot named "pskill3" has its prefix stripped and parses to setid 3.
        if ( ev.selectTargetDrop.name.IndexOf( "pskill" ) == 0 )
        {
            int setid = int.Parse( ev.selectTargetDrop.name.Replace( "pskill", string.Empty ) );
            // A drop from the skill list carries a skillEditIconHandler, not a slot's
            // SkillViewHandler.
            SkillDataSet skd = ev.selectTarget.GetComponent <skillEditIconHandler> ().itemData;

            //  スキルをパレットへ設定
            CharaDataSet cds = gameDatas.Instance.userData.CharaData[ memberStatusControl.selectId ];
            Palette plt = cds.palette[ cds.paletteId ];

            // A classification 1 skill lands only in slot 8. Any other skill lands in any slot but
            // 8, with PaletteDel( skd ) run before PaletteSet.
            if ( skd.classification == 1 )
            {
                if ( setid == 8 )
                {
                    plt.PaletteSet( setid, skd );
                }
            }
            else
            {
                if( setid != 8 )
                {
                    plt.PaletteDel( skd );
                    plt.PaletteSet( setid, skd );
                }
            }
        }

        // The redraw also runs when the drop target was not a slot.
        drawItems();
    }

    //  OnDrugイベント
    public void OnEndDrag( coreButtonEventData ev )
    {
        if ( ev.selectTargetDrop == null )
        {
            return;
        }

        // DragData holds the slot index that SetInstanceItem assigned, so the dragged slot is
        // deleted by index.
        if ( ev.selectTargetDrop.name == "Panel" )
        {
            //  外に出したら除外
            int idx = ( int )( ev.selectTarget.GetComponent <coreButtonExpander> ().DragData );

            CharaDataSet cds = gameDatas.Instance.userData.CharaData[ memberStatusControl.selectId ];
            cds.palette[ cds.paletteId ].PaletteDel( idx );
        }
        else if ( ev.selectTargetDrop.name.IndexOf( "pskill" ) == 0 )
        {
            //  スキル入替え
            int setid = int.Parse( ev.selectTargetDrop.name.Replace( "pskill", string.Empty ) );
            int fromid = ( int )( ev.selectTarget.GetComponent <coreButtonExpander> ().DragData );

            int classification = ev.selectTarget.GetComponent <SkillViewHandler>().itemData.classification;
            // This return skips the redraw. It blocks moving a classification 1 skill and blocks
            // any swap into slot 8.
            if ( classification == 1 || setid == 8 )
            {
                return;
            }

            CharaDataSet cds = gameDatas.Instance.userData.CharaData[ memberStatusControl.selectId ];
            Palette plt = cds.palette[ cds.paletteId ];

            // Dragging slot 2 onto slot 5 exchanges the entries at skills[5] and skills[2].
            SkillList swp = plt.skills[ setid ];
            plt.skills[ setid ] = plt.skills[ fromid ];
            plt.skills[ fromid ] = swp;
        }

        drawItems();
    }

    public void OnPointerEnterEvent( coreButtonEventData ev )
    {
        // Only hovered objects with a SkillViewHandler update the info panel; leaving any object
        // passes null.
        SkillViewHandler skl = ev.selectTarget.GetComponent <SkillViewHandler>();

        if ( skl != null )
        {
            skillInfoHandler.DrawData( skl.itemData );
        }
    }

    public void OnPointerExitEvent( coreButtonEventData ev )
    {
        skillInfoHandler.DrawData( null );
    }
}
