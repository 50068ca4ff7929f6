/*
 * Hides its object on Start and offers Show and Hide through Helper's content toggles.
 */
using UnityEngine;

public class TutorialBase : MonoBehaviour {

	void Start () {
		Hide ();
	}
	
	void Update () {
		
	}

	public void Show() {
		Helper.ShowContent(gameObject);
	}
	
	public void Hide() {
		Helper.HideContent(gameObject);
	}
}
