// Stand-in for the Unity engine host: camera, canvas, animator, audio, UI, events and scene loading, with no renderer and no sound device.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>A perspective projection onto a Screen.width x Screen.height screen.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			float focal = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			float depth = local.z == 0 ? 1e-5f : local.z;
			return new Vector3(Screen.width / 2f + local.x / depth * focal, Screen.height / 2f + local.y / depth * focal, local.z);
		}
	}

	public class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public struct AnimatorStateInfo
	{
		readonly string stateName;
		public AnimatorStateInfo(string name) { stateName = name; }
		public bool IsName(string name) { return stateName == name; }
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	/// <summary>
	/// Plays no frames: a trigger starts the state its view names for it, and when the state's length has passed
	/// the state-machine behaviours the view lists are told that it exited.
	/// </summary>
	public class Animator : Behaviour
	{
		[Serializable]
		public class State
		{
			public string trigger;
			public string name;
			public float length = 0.25f;
		}

		public List<State> states = new List<State>();
		public List<string> behaviours = new List<string>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		List<StateMachineBehaviour> made;
		string pendingTrigger;
		State current;
		float remaining;

		public void SetTrigger(string name) { pendingTrigger = name; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

		void Update()
		{
			if (pendingTrigger != null)
			{
				State next = states.FirstOrDefault(s => s.trigger == pendingTrigger);
				pendingTrigger = null;
				if (next != null) { current = next; remaining = next.length; }
			}
			if (current == null) return;
			remaining -= Time.unscaledDeltaTime;
			if (remaining > 0) return;
			State done = current;
			current = null;
			if (made == null)
			{
				made = behaviours.Select(n => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n)).First(t => t != null))
					.Select(t => (StateMachineBehaviour)Activator.CreateInstance(t)).ToList();
			}
			foreach (StateMachineBehaviour b in made) b.OnStateExit(this, new AnimatorStateInfo(done.name), 0);
		}
	}

	/// <summary>A blank placeholder for a sound: it lasts one second and makes no noise.</summary>
	public class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}

	/// <summary>Keeps what it is told to play; a clip that does not loop is over after its length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public bool mute;
		public float volume = 1f;
		public float pitch = 1f;
		float playedFor = -1f;

		public bool isPlaying { get { return playedFor >= 0 && (loop || clip == null || playedFor < clip.length); } }
		public void Play() { playedFor = 0; }
		public void Stop() { playedFor = -1f; }
		void Update() { if (playedFor >= 0) playedFor += Time.unscaledDeltaTime; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public int pointerId;
		public Vector2 position;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : Behaviour
	{
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;

		/// <summary>True where the player can press it: active, enabled, interactable and no CanvasGroup above it says otherwise.</summary>
		public bool IsInteractable()
		{
			if (!interactable || !isActiveAndEnabled) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && !group.interactable) return false;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		public virtual void OnPointerClick(PointerEventData eventData) { }
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>Loads a scene at the end of the frame: the old scene's objects go, the host builds the new one's (Engine.SceneBuilder).</summary>
	public static class SceneManager
	{
		static string active = "";
		public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return new Scene { name = active }; }
		public static void LoadScene(string sceneName) { Engine.RequestSceneLoad(sceneName); }

		internal static void SetActive(string name) { active = name; }
		internal static void RaiseLoaded(string name)
		{
			if (sceneLoaded != null) sceneLoaded(new Scene { name = name }, LoadSceneMode.Single);
		}
		internal static void Reset()
		{
			active = "";
			sceneLoaded = null;
		}
	}
}
