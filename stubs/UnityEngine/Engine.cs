// Stand-in for Unity's player loop: scenes, frames on a simulated 30 fps clock, coroutines, message dispatch; Time and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
	// Control of the engine for the host and the tests.
	public static class Engine
	{
		internal static readonly object gate = new object();
		internal static readonly List<GameObject> top = new List<GameObject>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();
		static readonly Scheduler scheduler = new Scheduler();
		static int frame, depth;
		static string pendingScene;
		internal static System.Random random = new System.Random(0);
		internal static double clock => frame / 30.0;

		public static string sceneName { get; private set; } = "";
		public static GameObject[] roots { get { lock (gate) return top.ToArray(); } }

		public static void RegisterScene(string name, Action build) { lock (gate) scenes[name] = build; }

		// Immediate outside a frame; inside one it happens at the frame's end.
		public static void LoadScene(string name)
		{
			pendingScene = name;
			if (depth == 0) Frame(() => { });
		}

		public static void Run(Action a) => Frame(a);

		public static void Wait(float seconds)
		{
			int end = frame + Math.Max(1, (int)Math.Ceiling(seconds * 30 - 0.001));
			while (frame < end) Step();
		}

		public static void Step() => Frame(() => {
			frame++;
			List<MonoBehaviour> live = All(true).SelectMany(g => g.Components()).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && Live(mb)) {
					mb.started = true;
					Message(mb, "Start");
				}
			foreach (MonoBehaviour mb in live)
				if (mb.started && Live(mb)) Message(mb, "Update");
			foreach (Coroutine co in Snap(coroutines))
				if (!Live(co.owner)) lock (gate) coroutines.Remove(co);
				else if (co.frame < frame && clock >= co.wake - 1e-6) Resume(co);
		});

		public static void Quit() => Frame(() => {
			foreach (MonoBehaviour mb in All(true).SelectMany(g => g.Components()).OfType<MonoBehaviour>().ToList()) Message(mb, "OnApplicationQuit");
		});

		// Destroys everything, persistent objects too, and restarts the clock.
		public static void Reset()
		{
			foreach (GameObject g in roots) Kill(g);
			lock (gate) {
				doomed.Clear();
				coroutines.Clear();
			}
			lock (scheduler.queue) scheduler.queue.Clear();
			frame = depth = 0;
			pendingScene = null;
			sceneName = "";
			random = new System.Random(0);
		}

		static void Frame(Action body)
		{
			depth++;
			try {
				Exec(body);
				while (true) {
					Object o;
					while ((o = Take()) != null) Kill(o);
					string next = pendingScene;
					pendingScene = null;
					if (next == null) break;
					Exec(() => Load(next));
				}
			} finally {
				depth--;
			}
		}

		// Runs on the engine's scheduler, then every continuation queued meanwhile.
		static void Exec(Action body)
		{
			var task = new Task(body);
			task.Start(scheduler);
			scheduler.Drain(task);
			if (task.IsFaulted) ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
		}

		static void Load(string name)
		{
			Action build;
			lock (gate) scenes.TryGetValue(name, out build);
			if (build == null) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject g in roots)
				if (!g.keep) Kill(g);
			sceneName = name;
			build();
		}

		static Object Take()
		{
			lock (gate) {
				if (doomed.Count == 0) return null;
				Object o = doomed[0];
				doomed.RemoveAt(0);
				return o;
			}
		}

		internal static void Destroy(Object o)
		{
			if ((object)o != null) lock (gate) doomed.Add(o);
		}

		static void Kill(Object o)
		{
			if (o is GameObject g) {
				if (g.destroyed) return;
				foreach (Component c in g.Components()) Message(c, "OnDestroy");
				foreach (GameObject k in g.Kids()) Kill(k);
				g.destroyed = true;
				lock (gate) g.Siblings.Remove(g);
			} else if (o is Component c && !c.Dead && !(c is Transform)) {
				Message(c, "OnDestroy");
				c.destroyed = true;
				lock (gate) c.go.comps.Remove(c);
			}
		}

		internal static T[] Snap<T>(List<T> list) { lock (gate) return list.ToArray(); }
		internal static IEnumerable<GameObject> All(bool activeOnly) => roots.SelectMany(g => g.Tree(activeOnly));
		static bool Live(MonoBehaviour mb) => !mb.Dead && mb.gameObject.activeInHierarchy;

		internal static void Resume(Coroutine co)
		{
			co.frame = frame;
			bool more;
			try {
				more = co.routine != null && co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e);
				more = false;
			}
			lock (gate) {
				coroutines.Remove(co);
				if (more) {
					// Any other yielded value, a nested Coroutine included, resumes the routine on
					// the next frame; Unity waits for a yielded Coroutine to finish.
					co.wake = co.routine.Current is WaitForSeconds w ? clock + w.seconds : 0;
					coroutines.Add(co);
				}
			}
		}

		// Instance methods of that name, private ones and those of base classes included.
		internal static IEnumerable<MethodInfo> Methods(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name) yield return m;
		}

		// Engine callbacks: Awake, Start, Update, OnDestroy, OnApplicationQuit.
		internal static void Message(Component c, string name)
		{
			MethodInfo m;
			lock (gate)
				if (!callbacks.TryGetValue((c.GetType(), name), out m))
					callbacks[(c.GetType(), name)] = m = c is MonoBehaviour ? Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0) : null;
			if (m != null) Call(m, c, null);
		}

		internal static void Send(IEnumerable<GameObject> targets, string kind, string name, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (GameObject g in targets.ToList())
				if (g.activeInHierarchy)
					foreach (MonoBehaviour mb in g.Components().OfType<MonoBehaviour>()) {
						List<MethodInfo> ms = Methods(mb.GetType(), name).ToList();
						MethodInfo m = ms.FirstOrDefault(x => value != null && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value))
							?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
						if (m == null) continue;
						found = true;
						Call(m, mb, m.GetParameters().Length == 0 ? null : new[] { value });
					}
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError(kind + " " + name + " has no receiver!");
		}

		// As in Unity, an exception in a script is logged and the frame goes on.
		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		sealed class Scheduler : TaskScheduler
		{
			internal readonly Queue<Task> queue = new Queue<Task>();
			protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
			protected override bool TryExecuteTaskInline(Task task, bool queued) => TryExecuteTask(task);
			protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }
			internal void Drain(Task body)
			{
				while (true) {
					Task t;
					lock (queue) {
						if (queue.Count == 0) return;
						t = queue.Dequeue();
					}
					TryExecuteTask(t);
					if (t != body && t.IsFaulted) Debug.LogError(t.Exception.InnerException);
				}
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// Derived from the frame count at 30 frames a second, not from real time as in Unity.
		/// </summary>
		public static float time => (float)Engine.clock;
		/// <summary>
		/// Always 1/30 s here; in Unity it is the measured length of the last frame.
		/// </summary>
		public static float deltaTime => 1f / 30f;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal double wake;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
	}
}
