/*
 * Deactivates this object when told the lure level is 0, meaning the level did not rise.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>ルアーレベルアップの有無を表示する</summary>
public class LureLevelUpContent : MonoBehaviour {
    public void RefreshLureLevelUpDescription(int level) {
        if (level == 0) {
            gameObject.SetActive(false);
        }
    }
}
