/*
 * Fills a lure profile panel. It first sets the portrait sprite at its native size. For an owned
 * lure, it then writes the level text and computes progress toward the next level from the level
 * table. That progress is shown as a percentage and as a bar scale. Finally it broadcasts
 * RefreshLureSkillLevelGauge so that skill gauge components below update. Child objects are found
 * by fixed paths, and any path that is not found is skipped.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

using net.dallelin.luregirlsconverter.model;

public class LureProfileController : MonoBehaviour {
	public RectTransform portrait;

	/**
     * Sets the portrait and the 'Lvl/Exp' gauge according to lureId received from outside.
     */
    public void UpdateProfile (int lureId) {
        Sprite sprite = CharacterUtil.Instance.LoadPortrait(lureId);
		Image image = portrait.GetComponent<Image>();
		image.sprite = sprite;
        image.SetNativeSize();

        LureExpUtil lureExpUtil = LureExpUtil.Instance;
        PlayRecord dbInstance = PlayRecord.Instance;
        PlayerLure playerLure = Helper.LookupLure(dbInstance.lures, lureId);

		// For a lure the player does not own, only the portrait changes and the gauge keeps its
		// previous values.
		if (playerLure != null) {
			// Shows textual information on 'Lvl/Exp' gauge.
			Transform trans = transform.Find("Lure Level Gauge/Step");
			if (trans != null) {
				// The level text shows a fixed cap of 25, whatever the table holds.
				int maxLureLevel = 25;
				Text textComponent = trans.GetComponentInChildren<Text>();
				textComponent.text = String.Format("{0:#,0}/{1}", playerLure.level, maxLureLevel);
			}

			// Shows ratio on 'Lvl/Exp' gauge.
			int startExp = lureExpUtil.StartExpAtCurrentLevel(playerLure.level);
			// Example: start 100, next threshold 250 and exp 160 give 60 / 150 = 0.4, shown as
			// 40.0%. Max(1, ...) avoids dividing by zero, and Clamp01 keeps the ratio between 0
			// and 1.
			float currentExp = playerLure.exp - startExp;
			float requiredExp = (lureExpUtil.RequiredExpToNextLevel(playerLure.level) - startExp);
			float exprateOnLureLevel = Mathf.Clamp01(currentExp / Mathf.Max(1, requiredExp) );
			trans = transform.Find("Lure Level Gauge/Gauge Base/Ratio");
			if (trans != null) {
				Text textComponent = trans.GetComponentInChildren<Text>();
				textComponent.text = (exprateOnLureLevel * 100f).ToString("F1") + "%";
			}

			// Shows percentage gauge on 'Lvl/Exp' gauge.
			trans = transform.Find("Lure Level Gauge/Gauge Base/Gauge Bar");
			if (trans != null) {
				// The bar fills by scaling only its x axis by the ratio.
				trans.localScale = new Vector3(exprateOnLureLevel, 1, 1);
			}

            BroadcastMessage("RefreshLureSkillLevelGauge", lureId, SendMessageOptions.DontRequireReceiver);
		}
    }
}
