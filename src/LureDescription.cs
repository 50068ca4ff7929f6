/*
 * Builds a lure's description text from its profile (a depth label, the lure type and the
 * description, one per line) and writes it into the Text on the same GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;

using net.dallelin.luregirlsconverter.model;
/**
 * This script sets lure description from lure id.
 */
public class LureDescription : MonoBehaviour {
	private Text text;

	/**
     * Sets text of lure description from lure id.
     */
	public void UpdateProfile(int lureId) {
		// The Text component is looked up on the first call only and cached in the field for later
		// calls.
		text = text ?? this.GetComponent<Text>();

		LureProfile lureProfile = LureUtil.Instance.LookupLureProfileByLureId(lureId);

		// When no profile exists for the id, the text keeps whatever it showed before.
		if (lureProfile != null) {
            Dictionary<int, string> depthToStrDic = new Dictionary<int, string>();
            depthToStrDic.Add(1, "表層");
            depthToStrDic.Add(2, "中層");
            depthToStrDic.Add(3, "水底");

            StringBuilder profileStr = new StringBuilder();
            // Depth is used directly as a key into the map above, so only depths 1, 2 and 3 have a
            // label.
            profileStr.Append("ねらい：").Append(depthToStrDic[lureProfile.Depth])
                        .Append("\n");
            profileStr.Append("種類：").Append(lureProfile.LureType)
                    .Append("\n");
            profileStr.Append(lureProfile.Description);

            text.text = profileStr.ToString();
		}
	}
}
