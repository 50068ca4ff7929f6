/*
 * Sets this object's Image sprite to the sprite LureUtil returns for the lure id broadcast in
 * RefreshLureIcon.
 */
using UnityEngine;
using UnityEngine.UI;
using net.dallelin.luregirlsconverter.model;

public class ReportDialogLureIcon : MonoBehaviour {

    public void RefreshLureIcon(int lureId)
    {
        Image image = GetComponent<Image>();
        image.sprite = LureUtil.Instance.GetSprite(lureId);
    }
}
