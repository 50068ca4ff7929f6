/*
 * Shrinks the target from full size to zero over 0.2 seconds with an ease-in tween, then sends
 * OnTargetAnimationFinished to the marker controller with its own object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 着火されたマスに置かれる目標。当たると縮んで消える
/// </summary>
public class FlickTarget : MonoBehaviour
{
	public GameObject markerController;
	public int id;

	public void StartAnimation()
	{
		TweenScale.Tween(gameObject, 0.2f, Vector3.one, Vector3.zero, TweenMain.Style.Once, TweenMain.Method.EaseIn, OnAnimationFinished);
	}

	private void OnAnimationFinished()
	{
		markerController.SendMessage("OnTargetAnimationFinished", gameObject);
	}
}
