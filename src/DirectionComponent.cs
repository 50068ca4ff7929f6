/*
 * Gives a direction's name: the trimmed directionName, or the GameObject name when that is blank.
 */
using UnityEngine;

public class DirectionComponent : MonoBehaviour
{
	public string directionName;

	public string GetDirectionName ()
	{
		if (string.IsNullOrEmpty (directionName) || directionName.Trim ().Length == 0) {
			return gameObject.name;
		} else {
			return directionName.Trim ();
		}
	}
}
