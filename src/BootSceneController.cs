/*
 * Boot scene: Awake touches the timer singletons so they exist early, then Start shows the
 * processing indicator and loads Title after 0.24 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class BootSceneController : MonoBehaviour
{
	public RectTransform processing;

	private void Awake()
	{
		var st = SafetyTimer.Instance;
		var ot = OnedayTimer.Instance;
	}

	void Start()
	{
		processing.SendMessage("Show");
		StartCoroutine("WaitForNextScene");
	}

	protected IEnumerator WaitForNextScene()
	{
		yield return new WaitForSeconds(0.24f);
		SceneManager.LoadScene("Title");
	}
}
