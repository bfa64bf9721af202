/*
 * Fills a fixed set of Text and Image children with the fields of one ItemDataSet.
 * SetControlComponents binds each field to its child under "Panel", and ResetControlComponents
 * nulls the fields and then binds them again, so binding must happen before DataDraw or DataClear
 * touch them. DataDraw writes every text from the item and passes a null item on to DataClear,
 * which blanks them all. The name colour and the rank mark come from the two static helpers, which
 * other panels can call without an instance.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

/// <summary>
/// Detail panel of one item: name (with its upgrade), slot, rank, price, status, sockets and
/// comment. The workshop panels keep it on screen; itemInfoView adds showing and hiding.
/// </summary>
public class itemInfoViewBase : ComponentsControlBase
{
    public Text TextName;                       // 表示名
    public Text TextEquip;                      // 装備箇所
    public Text TextRank;                       // ランク
    public Text TextPrice;                      // 価格
    public Text TextEnchant;                    // 強化値と残り強化ポイント
    public Text TextStatus;                     // 能力加算
    public Text TextSocket;                     // 錬成石
    public Text TextComment;                    // 説明
    public Image ImageItem;                     // アイコン
    public Image ImageRank;                     // ランクマーク

    // ランク 0-2,3-5,6-8,9- の表示色
    static readonly Color[] m_rankColors = new Color[]
    {
        Color.white,
        new Color(0.4f, 1f, 0.4f),
        new Color(0.4f, 0.7f, 1f),
        new Color(1f, 0.8f, 0.2f)
    };

    public override void ResetControlComponents()
    {
        TextName = null;
        TextEquip = null;
        TextRank = null;
        TextPrice = null;
        TextEnchant = null;
        TextStatus = null;
        TextSocket = null;
        TextComment = null;
        ImageItem = null;
        ImageRank = null;
        // The call is virtual, so a derived SetControlComponents runs here; itemInfoView's
        // override binds its own Panel and then calls this base.
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        TextName = CheckComponents<Text>(TextName, "Panel/TextName");
        TextEquip = CheckComponents<Text>(TextEquip, "Panel/TextEquip");
        TextRank = CheckComponents<Text>(TextRank, "Panel/TextRank");
        TextPrice = CheckComponents<Text>(TextPrice, "Panel/TextPrice");
        TextEnchant = CheckComponents<Text>(TextEnchant, "Panel/TextEnchant");
        TextStatus = CheckComponents<Text>(TextStatus, "Panel/TextStatus");
        TextSocket = CheckComponents<Text>(TextSocket, "Panel/TextSocket");
        TextComment = CheckComponents<Text>(TextComment, "Panel/TextComment");
        ImageItem = CheckComponents<Image>(ImageItem, "Panel/ImageItem");
        ImageRank = CheckComponents<Image>(ImageRank, "Panel/ImageRank");
    }

    /// <summary>
    /// Colour of the rank: one step per three ranks, gold from rank 9.
    /// </summary>
    public static Color GetItemRankColor(ItemDataSet d)
    {
        // Integer division groups ranks in threes: rank 7 gives 2, the blue entry, and rank 14
        // gives 4, which the second check clamps to 3, gold.
        int n = d.rank / 3;
        // A negative rank gives a quotient that is zero or below (-4 / 3 is -1 in C#), so it falls
        // back to white.
        if (n < 0)
        {
            n = 0;
        }
        if (n >= m_rankColors.Length)
        {
            n = m_rankColors.Length - 1;
        }
        return m_rankColors[n];
    }

    /// <summary>
    /// Path of the rank mark for binaryLoad, e.g. rank 3 gives "icons/icon_rank_03.png".
    /// </summary>
    public static string GetItemRankImage(ItemDataSet d)
    {
        // The 00 format pads to at least two digits but keeps longer numbers, so rank 12 gives
        // icons/icon_rank_12.png.
        return string.Format("icons/icon_rank_{0:00}.png", d.rank);
    }

    public void DataDraw(ItemDataSet d)
    {
        if (d == null)
        {
            DataClear();
            return;
        }
        // A unique name, when the item has one, takes the place of the base name.
        TextName.text = string.IsNullOrEmpty(d.unique) ? d.name : d.unique;
        TextName.color = GetItemRankColor(d);
        TextEquip.text = d.equipment;
        TextRank.text = d.rank.ToString();
        TextPrice.text = d.priceUnique.ToString();
        // For example, prefix 2 and enchantLimit 5 are shown as "+2 (5)".
        TextEnchant.text = string.Format("+{0} ({1})", d.prefix, d.enchantLimit);

        AbilityData a = d.addStatus;
        TextStatus.text = string.Format("HP {0} MP {1} POW {2} DEF {3} AGI {4} TEC {5} MND {6} SHE {7} LIMIT {8}/{9}",
            a.hp.max, a.mp.max, a.pow, a.def, a.agi, a.tec, a.mnd, a.she, d.limit.physical, d.limit.magical);

        // The count of filled sockets over the socket total, followed by each stone's info text;
        // two stones in three sockets give "2/3" and then the two texts.
        string st = string.Format("{0}/{1}", d.sockets.mStone.Count, d.sockets.count);
        foreach (MStone ms in d.sockets.mStone)
        {
            st += " " + ms.info;
        }
        TextSocket.text = st;
        TextComment.text = d.comment;

        // Only the first image entry is used, looked up under icons/ with ".png" added.
        if (d.image.Count > 0)
        {
            ImageItem.sprite = binaryLoad.Load<Sprite>("icons/" + d.image[0] + ".png");
        }
        // binaryLoad.Load gives null when the file is missing, so the mark is cleared in that
        // case.
        ImageRank.sprite = binaryLoad.Load<Sprite>(GetItemRankImage(d));
    }

    public void DataClear()
    {
        TextName.text = string.Empty;
        TextEquip.text = string.Empty;
        TextRank.text = string.Empty;
        TextPrice.text = string.Empty;
        TextEnchant.text = string.Empty;
        TextStatus.text = string.Empty;
        TextSocket.text = string.Empty;
        TextComment.text = string.Empty;
        ImageItem.sprite = null;
        ImageRank.sprite = null;
    }
}
