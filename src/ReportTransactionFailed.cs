/*
 * Sets the failure text by item id: the "ITEM-STAR" prefix, the "ITEM-TICKET" prefix, which also
 * swaps the title to the dialogheader-07 sprite, and the exact id "MAX-LEVEL". Any other id leaves
 * the earlier text in place.
 */
using UnityEngine;
using UnityEngine.UI;
using net.dallelin.luregirlsconverter.model;

/**
 * 有料アイテムの購入に失敗したレポート
 */
public class ReportTransactionFailed : MonoBehaviour
{
    public RectTransform title;

    /**
     * 購入に失敗したアイテムによりダイアログの説明文を設定
     */
    public void RefreshTransactionFailed(string itemId)
    {
        Text text = transform.Find("Report Body Text").GetComponent<Text>();

        if (itemId.StartsWith("ITEM-STAR"))
        {
            text.text = "スターを購入できませんでした";
        }

        if (itemId.StartsWith("ITEM-TICKET"))
        {
            text.text = "ルアーガチャチケットを\n購入できませんでした";
            Image image = title.GetComponent<Image>();
            image.sprite = ConsoleUtil.Instance.GetSprite("dialogheader-07");
        }

        if (itemId.Equals("MAX-LEVEL"))
        {
            text.text = "すでにすべてのルアーが最高レベルになっています";
        }
    }
}
