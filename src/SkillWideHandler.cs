/*
 * Shows one skill in a wide detail layout. Awake resolves the image, text and value child
 * components by path. DataDraw then fills in the name, the icon, MP, level-up cost, recast and
 * level. The memo is blanked and power is always shown as 0. ResetControlComponents nulls every
 * reference before resolving them again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using CoreSystem;

public class SkillWideHandler : ComponentsControlBase
{
    public Image Image;
    public Image IconImage;
    public Text NameText;
    public Text MemoText;

    public valueSetControl PowerText;
    public valueSetControl MpText;
    public valueSetControl CostText;
    public valueSetControl RtText;
    public valueSetControl LevelText;
    /// <summary>
    /// Holds the skill passed to the last DataDraw.
    /// </summary>
    [NonSerialized] public SkillDataSet skillData;

    public override void ResetControlComponents()
    {
        Image = null;
        IconImage = null;
        NameText = null;
        MemoText = null;
        PowerText = null;
        MpText = null;
        CostText = null;
        RtText = null;
        LevelText = null;
        SetControlComponents();
    }

    //  コンポーネント設定（新規用）
    public override void SetControlComponents()
    {
        Image = CheckComponents <Image>( Image, "Panel/Image" );
        IconImage = CheckComponents <Image>( IconImage, "Panel/IconImage" );
        NameText = CheckComponents <Text>( NameText, "NameText" );
        MemoText = CheckComponents <Text>( MemoText, "MemoText" );
        PowerText = CheckComponents <valueSetControl>( PowerText, "PowerText" );
        MpText = CheckComponents <valueSetControl>( MpText, "MpText" );
        CostText = CheckComponents <valueSetControl>( CostText, "CostText" );
        RtText = CheckComponents <valueSetControl>( RtText, "RtText" );
        LevelText = CheckComponents <valueSetControl>( LevelText, "LevelText" );
    }

    // Use this for initialization
    void Awake ()
    {
        SetControlComponents();
    }

    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void DataDraw( SkillDataSet d )
    {
        skillData = d;
        NameText.text = skillData.name;
        MemoText.text = string.Empty;

        // The icon comes from the "icons/" folder, unlike the slot view, which uses "skillIcon/".
        string fpath = "icons/" + skillData.icon[ 0 ] + ".png";
        IconImage.sprite = binaryLoad.Load <Sprite>( fpath );

        PowerText.Set( 0 );
        MpText.Set( skillData.useMP );
        // The cost shown is the point cost of the next level-up, from CheckLevelUpUsePoint.
        CostText.Set( skillData.CheckLevelUpUsePoint() );
        RtText.Set( skillData.recastBasic );
        LevelText.Set( skillData.level );
    }
}
