/*
 * Attachable component with an empty Start; it keeps no state and does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using net.dallelin.luregirlsconverter.api;
using net.dallelin.luregirlsconverter.model;


public class LastResultView : MonoBehaviour {
	// Use this for initialization
	void Start() {
	}
}
