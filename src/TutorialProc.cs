/*
 * Plain data for one tutorial step, filled in by whatever runs the tutorial.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// チュートリアルの1手順 (説明、強調するUI、次の手順)
/// </summary>
public class TutorialProc
{
	public RectTransform currentExplanationRect;
	public RectTransform currentUiRect;
	public UnityAction nextEntryPoint;
}
