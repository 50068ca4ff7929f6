/*
 * When RefreshLureSkillLevelGauge arrives, writes an owned lure's skill level over a fixed cap of
 * 6 into the Text on this object. For unowned lures the text is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

using net.dallelin.luregirlsconverter.model;

public class LureSkillLevel : MonoBehaviour {
    public void RefreshLureSkillLevelGauge(int lureId) {
        PlayRecord dbInstance = PlayRecord.Instance;
        PlayerLure playerLure = Helper.LookupLure(dbInstance.lures, lureId);

        if (playerLure != null) {
            int maxLureSkillLevel = 6;
            Text textComponent = this.GetComponent<Text>();
            textComponent.text = string.Format("{0:#,0}/{1}", playerLure.skillLevel, maxLureSkillLevel);
        }
    }
}
