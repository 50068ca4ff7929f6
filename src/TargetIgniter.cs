/*
 * A touch on an ignited cell clears the mark and reports this object to the scene's
 * FlickTargetMaker; other touches do nothing.
 */
using UnityEngine;

/// <summary>
/// 3x3の入力マスのひとつ。着火されたマスに指が触れるとFlickTargetMakerへ知らせる
/// </summary>
public class TargetIgniter : MonoBehaviour
{
	private bool ignited;

	public void Ignite(string[] fsmAndEvent)
	{
		ignited = true;
	}

	// 指がマスに触れた (なぞった・はじいた)
	public void Touch()
	{
		if (ignited) {
			ignited = false;
			var maker = (FlickTargetMaker)FindObjectOfType(typeof(FlickTargetMaker));
			maker.OnTargetPointed(gameObject);
		}
	}
}
