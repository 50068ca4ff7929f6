// Stand-in for the UI tween library: tween components that interpolate over frames and call `finished` once.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public enum CSpace { Anchored }

	public abstract class TweenMain : MonoBehaviour
	{
		public enum Style { Once, Loop, PingPong }
		public enum Method { Linear, EaseIn, EaseOut }

		public float duration;
		public Style style;
		public Method method;
		public UnityAction finished;
		float elapsed;
		bool done;

		protected static T Add<T>(GameObject obj, float duration, Style style, Method method, UnityAction finished) where T : TweenMain
		{
			T t = obj.AddComponent<T>();
			t.duration = duration;
			t.style = style;
			t.method = method;
			t.finished = finished;
			return t;
		}

		protected static float Lerp(float a, float b, float p) => a + (b - a) * p;
		protected abstract void Apply(float p);

		void Update()
		{
			if (done) return;
			elapsed += Time.deltaTime;
			float p = duration > 0f ? elapsed / duration : 1f;
			if (style == Style.Once && p >= 1f) {
				done = true;
				Apply(1f);
				if (finished != null) finished();
				return;
			}
			p = style == Style.PingPong ? 1f - Mathf.Abs(p % 2f - 1f) : p % 1f;
			Apply(method == Method.EaseIn ? p * p : method == Method.EaseOut ? p * (2f - p) : p);
		}
	}

	public class TweenPos : TweenMain
	{
		public Vector3 from, to;
		public static TweenPos Tween(GameObject obj, float duration, Vector3 from, Vector3 to, Style style, Method method, UnityAction finished, CSpace space)
		{
			TweenPos t = Add<TweenPos>(obj, duration, style, method, finished);
			t.from = from;
			t.to = to;
			return t;
		}
		protected override void Apply(float p) => transform.localPosition = from + (to - from) * p;
	}

	public class TweenScale : TweenMain
	{
		public Vector3 from, to;
		public static TweenScale Tween(GameObject obj, float duration, Vector3 from, Vector3 to, Style style, Method method, UnityAction finished)
		{
			TweenScale t = Add<TweenScale>(obj, duration, style, method, finished);
			t.from = from;
			t.to = to;
			return t;
		}
		protected override void Apply(float p) => transform.localScale = from + (to - from) * p;
	}

	// (anchorMin.x, anchorMin.y, anchorMax.x, anchorMax.y)
	public class TweenAnchor : TweenMain
	{
		public Vector4 from, to;
		public static TweenAnchor Tween(GameObject obj, float duration, Vector4 from, Vector4 to, Style style, Method method, UnityAction finished)
		{
			TweenAnchor t = Add<TweenAnchor>(obj, duration, style, method, finished);
			t.from = from;
			t.to = to;
			return t;
		}
		protected override void Apply(float p)
		{
			RectTransform rt = (RectTransform)transform;
			rt.anchorMin = new Vector2(Lerp(from.x, to.x, p), Lerp(from.y, to.y, p));
			rt.anchorMax = new Vector2(Lerp(from.z, to.z, p), Lerp(from.w, to.w, p));
		}
	}

	// Fades the object's graphic, else its CanvasGroup.
	public class TweenAlpha : TweenMain
	{
		public float from, to;
		public static TweenAlpha Tween(GameObject obj, float duration, float from, float to, UnityAction finished)
		{
			TweenAlpha t = Add<TweenAlpha>(obj, duration, Style.Once, Method.Linear, finished);
			t.from = from;
			t.to = to;
			return t;
		}
		protected override void Apply(float p)
		{
			Graphic g = GetComponent<Graphic>();
			if (g != null) {
				Color c = g.color;
				c.a = Lerp(from, to, p);
				g.color = c;
			} else if (GetComponent<CanvasGroup>() != null) {
				GetComponent<CanvasGroup>().alpha = Lerp(from, to, p);
			}
		}
	}

	// update(v) each frame, v from -> to, then finished.
	public class TweenFunction : TweenMain
	{
		public float from, to;
		public UnityAction<float> update;
		public static TweenFunction Tween(GameObject obj, float duration, UnityAction<float> update, UnityAction finished)
			=> Tween(obj, duration, 0f, 1f, update, finished);
		public static TweenFunction Tween(GameObject obj, float duration, float from, float to, UnityAction<float> update, UnityAction finished)
		{
			TweenFunction t = Add<TweenFunction>(obj, duration, Style.Once, Method.Linear, finished);
			t.from = from;
			t.to = to;
			t.update = update;
			return t;
		}
		protected override void Apply(float p)
		{
			if (update != null) update(Lerp(from, to, p));
		}
	}
}
