/*
 * Jitters the object up to 4 units around its resting position every frame for 0.2 seconds, then
 * puts it back. A shake during a shake restarts the time but keeps the first resting position.
 */
using UnityEngine;

/// <summary>
/// 魚影を短く揺らす
/// </summary>
public class SilhouetteShaker : MonoBehaviour
{
	private const float DURATION = 0.2f;
	private const float AMPLITUDE = 4f;

	private float remaining;
	private Vector3 origin;

	public void Shake()
	{
		if (remaining <= 0) {
			origin = transform.localPosition;
		}
		remaining = DURATION;
	}

	void Update()
	{
		if (remaining > 0) {
			remaining -= Time.deltaTime;
			transform.localPosition = remaining > 0
				? new Vector3(origin.x + Random.Range(-AMPLITUDE, AMPLITUDE), origin.y + Random.Range(-AMPLITUDE, AMPLITUDE), origin.z)
				: origin;
		}
	}
}
