/*
 * Sets this Image to the player's current lure picture on each lure level refresh and does not use
 * the level value.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>ルアーアイコンを切り替える</summary>
public class LureLevelUpIcon : MonoBehaviour {
    public void RefreshLureLevelUpDescription(int level) {
        Image image = GetComponent<Image>();
        image.sprite = ConsoleUtil.Instance.GetSdLureImage(PlayRecord.Instance.playerProf.lureId);
    }
}
