/*
 * Spawns a shoal of swimming copies of the templates and provides the scene's controller through a
 * lazily found static instance.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class ShoalController : MonoBehaviour {

	protected static ShoalController instance_;

	public RectTransform[] templates;
	
	public ShoalController() {}

	public static ShoalController Instance {
		get {
			// The first successful lookup is cached. If no controller is in the scene, it logs an
			// error and returns null, and the search runs again on the next access.
			if (instance_ == null) {
				instance_ = FindObjectOfType(typeof(ShoalController)) as ShoalController;
				if (instance_ == null) {
					Debug.LogError("ShoalController Not Found.");
				}
			}
			return instance_;
		}
	}

	public void CreateShoal(int level) {
		// Integer halving keeps the growth stepwise. Level 5 gives 2*2=4, plus 5, plus 0 to 3
		// (Random.Range excludes its upper int bound), for 9 to 12 fish.
		int count = ((level / 2) * (level / 2)) + 5 + Random.Range(0, 4);
		for (int i = 0; i < count; ++i) {
			// Only templates 0 to 2 are used. Each clone goes under its template's parent, and i %
			// 3 cycles the swim area through 0, 1 and 2.
			int index = Random.Range(0, 3);
			RectTransform clone = Instantiate(this.templates[index]);
			clone.gameObject.SetActive(true);
			clone.SetParent(this.templates[index].parent.transform, false);
			clone.SendMessage("StartSwiming", i % 3, SendMessageOptions.DontRequireReceiver);
		}
	}
}
