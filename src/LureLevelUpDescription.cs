/*
 * Writes the new lure level into this object's Text; for example, level 4 gives "ルアーレベル Lv.4 !!".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>ルアーレベルのレベルアップを受けて表示を切り替える</summary>
public class LureLevelUpDescription : MonoBehaviour {
    public void RefreshLureLevelUpDescription(int level) {
        Text text = GetComponent<Text>();
        text.text = string.Format("ルアーレベル Lv.{0} !!", level);
    }
}
