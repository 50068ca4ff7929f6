using UnityEngine;

// Shorthands the scene builders share.
public static class Build
{
	// A new object under the parent (a root when the parent is null), laid out as in its scene.
	public static GameObject Node(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent, false);
		}
		return go;
	}

	public static T Add<T>(Transform parent, string name) where T : Component
	{
		return Node(parent, name).AddComponent<T>();
	}

	public static RectTransform Rect(Component c)
	{
		return (RectTransform)c.transform;
	}
}
