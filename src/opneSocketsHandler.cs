/*
 * Shows the stones set into an item's sockets as up to nine icons in StonePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class opneSocketsHandler : ComponentsControlBase  {
    public GameObject viewItem;
    public Image[] ImageStone = new Image[9];
    GameObject[] Items = new GameObject[9];
    #region ComponentsControlBase

    public override void ResetControlComponents()
    {
        this.SetControlComponents();
    }

    public override void SetControlComponents()
    {
        for (int i = 0; i < 9; i++)
        {
            ImageStone[i] = CheckComponents(ImageStone[i], "StonePanel/Image" + i);

        }
    }

    #endregion
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void  DataDraw(ItemDataSet d)
    {
        // All nine icons are hidden first, so slots left from a previously drawn item do not stay
        // visible.
        for (int i = 0; i < 9; i++)
        {
            ImageStone[i].enabled = false;
        }

        // One icon is shown per installed stone, in order; d.sockets.mStone.Count must not exceed
        // nine, the size of ImageStone.
        for (int i = 0; i < d.sockets.mStone.Count; i++)
            {
            // Icons are looked up in the item table, matched by stone info.
            var item = gameDatas.Instance.getExtData<ItemDataSet>().Find((ItemDataSet a) => { return a.stoneInfo == d.sockets.mStone[ i ].info; });

            // The path is the first entry of the matching item's image array under icons/, with a
            // .png suffix.
            string spt = "icons/" + item.image[0] + ".png";
            ImageStone[i].sprite = binaryLoad.Load<Sprite>(spt);
            ImageStone[i].enabled = true;
        }

    }
}
