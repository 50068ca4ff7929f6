/*
 * Sets the purchase result text from the item id. For star and ticket ids, the count is read from
 * the third dash-separated segment, and ticket ids also swap the title sprite. "MAX-LEVEL" gets
 * its own message.
 */
using UnityEngine;
using UnityEngine.UI;
using net.dallelin.luregirlsconverter.model;

/**
 * 有料アイテムを購入した（使った）結果のレポート
 */
public class ReportTransactionResult : MonoBehaviour
{
    public RectTransform title;

    /**
     * 購入したアイテムによりダイアログの説明文を設定
     * スターは1回の購入で複数個入手できる
     */
    public void RefreshTransactionResult(string itemId)
    {
        Text text = transform.Find("Report Body Text").GetComponent<Text>();

        if (itemId.StartsWith("ITEM-STAR"))
        {
            string[] strArray = itemId.Split('-');
            int num = 1;
            // For example, "ITEM-STAR-5" splits into ITEM, STAR and 5, giving 5. A non-numeric
            // segment makes TryParse yield 0, and an id with only two segments throws.
            int.TryParse(strArray[2], out num);
            text.text = string.Format("スターを{0}個入手しました", num);
        }

        if (itemId.StartsWith("ITEM-TICKET"))
        {
            string[] strArray = itemId.Split('-');
            int num = 1;
            int.TryParse(strArray[2], out num);
            text.text = string.Format("ルアーガチャチケットを\n{0}枚入手しました", num);
            Image image = title.GetComponent<Image>();
            image.sprite = ConsoleUtil.Instance.GetSprite("dialogheader-07");
        }

        if (itemId.Equals("MAX-LEVEL"))
        {
            text.text = "すでにすべてのルアーが最高レベルになっています";
        }
    }
}
