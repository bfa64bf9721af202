/*
 * Draws one palette slot. DataDraw stores the skill in itemData, which SkillSetPanelHandler later
 * reads during drags and hovers. It colours the text and icon, sets the name, loads the icon
 * sprite and shows the star only for classification 1. Hide disables the three graphics but leaves
 * itemData set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using CoreSystem;

public class SkillViewHandler : ComponentsControlBase
{
    [SerializeField] Text m_Text;
    [SerializeField] Image m_Image;
    [SerializeField] RawImage m_StarImage;
    [NonSerialized] public SkillDataSet itemData;

    public override void ResetControlComponents()
    {
        m_Text = null;
        m_Image = null;
        m_StarImage = null;
        SetControlComponents();
    }

    //  コンポーネント設定（新規用）
    public override void SetControlComponents()
    {
        m_Text = CheckComponents <Text>( m_Text, "Text" );
        m_Image = CheckComponents <Image>( m_Image, "Image" );
        m_StarImage = CheckComponents <RawImage>( m_StarImage, "StarImage" );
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

    public void DataDraw( SkillDataSet d )
    {
        itemData = d;
        // Level 0 draws gray; every other level, negatives included, draws white.
        if ( d.level == 0 )
        {
            m_Text.color = Color.gray;
            m_Image.color = Color.gray;
        }
        else
        {
            m_Text.color = Color.white;
            m_Image.color = Color.white;
        }

        m_Text.text = d.name;
        m_Text.fontSize = 14;

        // Only the first icon entry is used, loaded from the "skillIcon/" folder.
        string fpath = "skillIcon/" + d.icon[0] + ".png";
        m_Image.sprite = binaryLoad.Load <Sprite>( fpath );

        m_Text.enabled = true;
        m_Image.enabled = true;
        m_StarImage.enabled = d.classification == 1;
    }

    //  非表示化
    public void Hide()
    {
        m_Text.enabled = false;
        m_Image.enabled = false;
        m_StarImage.enabled = false;
    }
}
