/*
 * Switches the CanvasScaler to match height on screens at least 0.75 wide per unit of height, such
 * as 1536x2048.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// CanvasScalerの横解像度別の調整
/// </summary>
public class CanvasAdjuster : MonoBehaviour
{
	void Start()
	{
		var ratio = (float)Screen.width / (float)Screen.height;
		if (ratio >= 0.75) {
			var cs = GetComponent<CanvasScaler>();
			cs.matchWidthOrHeight = 1f;
		}
	}
}
