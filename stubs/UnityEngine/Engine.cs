// Stand-in for the Unity engine host: the frame loop (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, Invoke, coroutines, deferred Destroy, scene loads) that a host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public string method;
			public float due;
			public float rate;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Behaviour> toStart = new List<Behaviour>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string sceneToLoad;

		/// <summary>The frame length the host steps by when it asks for time to pass.</summary>
		public const float FrameTime = 0.02f;
		/// <summary>Creates what a scene holds; the host sets it, as a scene file would.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Exceptions thrown by scripts: logged and kept, as the engine does, so the frame goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Destroys every object and clears time, input and scene: a fresh start of the host.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			toDestroy.Clear();
			toStart.Clear();
			Exceptions.Clear();
			sceneToLoad = null;
			Time.Reset();
			Input.Reset();
			SceneManager.Reset();
		}

		/// <summary>Runs one frame of the given length.</summary>
		public static void Step(float deltaTime = FrameTime)
		{
			Time.Advance(deltaTime);
			RunStarts();
			if (Time.timeScale > 0)
			{
				// FixedUpdate runs once in every frame whose timeScale is above zero, and physics
				// steps by that frame's scaled delta. Unity instead runs FixedUpdate zero or more
				// times a frame on a fixed timestep (fixedDeltaTime, 0.02 seconds by default), so
				// here a frame longer or shorter than FrameTime changes how far physics moves in
				// one step.
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.deltaTime);
			}
			Broadcast("Update");
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) RunInvokes(mb);
			foreach (MonoBehaviour mb in Live<MonoBehaviour>()) RunCoroutines(mb);
			Broadcast("LateUpdate");
			EndOfFrame();
		}

		/// <summary>Runs frames until the given seconds of real time have passed.</summary>
		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += FrameTime) Step();
		}

		/// <summary>The application gains or loses focus, as when the player leaves the game.</summary>
		public static void SetFocus(bool focus)
		{
			foreach (Behaviour b in Live<Behaviour>()) Call(b, "OnApplicationFocus", focus);
			foreach (Behaviour b in Live<Behaviour>()) Call(b, "OnApplicationPause", !focus);
		}

		static IEnumerable<T> Live<T>() where T : Component
		{
			return objects.ToArray().Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>().ToArray());
		}

		static void Broadcast(string message)
		{
			foreach (Behaviour b in Live<Behaviour>())
			{
				if (b.destroyed || !b.started || !b.isActiveAndEnabled) continue;
				Call(b, message, null);
			}
		}

		static void RunStarts()
		{
			while (toStart.Count > 0)
			{
				Behaviour[] batch = toStart.ToArray();
				toStart.Clear();
				foreach (Behaviour b in batch)
				{
					if (b.destroyed || b.started || !b.isActiveAndEnabled) continue;
					b.started = true;
					Call(b, "Start", null);
				}
			}
		}

		static void RunInvokes(MonoBehaviour mb)
		{
			foreach (Invocation i in mb.invokes.ToArray())
			{
				if (mb.destroyed || i.due > Time.time || !mb.invokes.Contains(i)) continue;
				if (i.rate < 0) mb.invokes.Remove(i); else i.due += Math.Max(i.rate, 0.0001f);
				Call(mb, i.method, null);
			}
		}

		static void RunCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in mb.coroutines.ToArray())
			{
				if (mb.destroyed || co.done || co.Waiting) continue;
				try { co.MoveNext(); } catch (Exception e) { co.done = true; Log(e); }
			}
			mb.coroutines.RemoveAll(c => c.done);
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in toDestroy.ToArray())
			{
				if (d.Value > Time.time) continue;
				toDestroy.Remove(d);
				if (d.Key) DestroyNow(d.Key);
			}
			if (sceneToLoad != null)
			{
				string name = sceneToLoad;
				sceneToLoad = null;
				foreach (GameObject go in objects.ToArray())
				{
					if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				}
				objects.RemoveAll(o => o.destroyed);
				SceneManager.SetActive(name);
				if (SceneBuilder != null) SceneBuilder(name);
				SceneManager.RaiseLoaded(name);
			}
		}

		/// <summary>Opens the first scene: the host builds what it holds, as the player starts the game.</summary>
		public static void OpenFirstScene(string name)
		{
			SceneManager.SetActive(name);
			if (SceneBuilder != null) SceneBuilder(name);
		}

		internal static void RequestSceneLoad(string name) { sceneToLoad = name; }

		internal static void ScheduleDestroy(Object obj, float delay) { toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, go.activeInHierarchy);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is Behaviour b)
			{
				if (active) Disable(b);
				if (b.awoken) Call(b, "OnDestroy", null);
			}
			if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
			c.destroyed = true;
		}

		/// <summary>Awake once, then OnEnable and a pending Start while the behaviour is enabled.</summary>
		internal static void Enable(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.destroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null);
				if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			}
			if (b.enabled && !b.onEnabledCalled)
			{
				b.onEnabledCalled = true;
				Call(b, "OnEnable", null);
				if (!b.started) toStart.Add(b);
			}
		}

		internal static void Disable(Component c)
		{
			var b = c as Behaviour;
			if (b == null || !b.onEnabledCalled) return;
			b.onEnabledCalled = false;
			Call(b, "OnDisable", null);
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Disable(c);
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			}
			foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) Deactivated(child.gameObject);
		}

		/// <summary>Calls a message method by name, as the engine does: private or public, declared anywhere in the class chain.</summary>
		internal static object Call(Component target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return null;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object result = m.Invoke(target, ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) });
				if (result is IEnumerator routine && target is MonoBehaviour mb) return mb.StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e) { Log(e.InnerException); return null; }
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null || type.IsInstanceOfType(arg)) return arg;
			return System.Convert.ChangeType(arg, type);
		}

		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			methods[key] = found;
			return found;
		}

		static void Log(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			// The scaled delta is never clamped here, unlike Unity, which caps deltaTime at
			// maximumDeltaTime. So one long Step, such as Step(5), moves time and any timed
			// behaviour by the whole amount at once.
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
