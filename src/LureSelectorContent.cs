/*
 * Empty marker component that identifies one page of the lure selector.
 */
using UnityEngine;
using UnityEngine.UI;

public class LureSelectorContent : MonoBehaviour {

}
