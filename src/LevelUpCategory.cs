using UnityEngine;

/// <summary>ファイティング結果画面の LEVEL UP! 領域の制御</summary>
public class LevelUpCategory : MonoBehaviour {
	/// <summary>
	/// Start and Update are empty, so this component does nothing.
	/// </summary>
	void Start () {
	}
	
	void Update () {
	}
}
