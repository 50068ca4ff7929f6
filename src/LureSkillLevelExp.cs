/*
 * Shows an owned lure's progress toward its next skill level, using the skill table in
 * LureExpUtil. Progress appears as a percentage in the Ratio child and as the x scale of the Gauge
 * Bar child.
 */
using UnityEngine;
using UnityEngine.UI;

using net.dallelin.luregirlsconverter.model;

public class LureSkillLevelExp : MonoBehaviour {
    public void RefreshLureSkillLevelGauge(int lureId) {
        LureExpUtil lureExpUtil = LureExpUtil.Instance;
        PlayRecord dbInstance = PlayRecord.Instance;
        PlayerLure playerLure = Helper.LookupLure(dbInstance.lures, lureId);

        if (playerLure != null) {
            // Shows ratio on 'Skill Lvl/Skill Exp' gauge.
            int startExp = lureExpUtil.StartExpAtCurrentSkillLevel(playerLure.skillLevel);
            // Example: start 50, next threshold 150 and skill exp 75 give 25 / 100, shown as
            // 25.0%. The Max and Clamp01 calls guard against a zero span and keep the ratio
            // between 0 and 1.
            float currentExp = playerLure.skillExp - startExp;
            float requiredExp = lureExpUtil.RequiredExpToNextSkillLevel(playerLure.skillLevel) - startExp;
            float exprate = Mathf.Clamp01(currentExp / Mathf.Max(1, requiredExp) );
            Transform trans = transform.Find("Ratio");
            if (trans != null) {
                Text textComponent = trans.GetComponentInChildren<Text>();
                textComponent.text = (exprate * 100f).ToString("F1") + "%";
            }

            // Shows percentage gauge on 'Skill Lvl/Skill Exp' gauge.
            trans = transform.Find("Gauge Bar");
            if (trans != null) {
                trans.localScale = new Vector3(exprate, 1, 1);
            }
        }
    }
}
