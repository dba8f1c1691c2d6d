// Unity engine stand-in (part of stubs/UnityEngine.cs): UI and media components, UnityEvent, the
// EventSystem's EventTrigger and the SceneManager. Nothing is drawn or heard: each component keeps
// the state the game sets, and a sound source remembers what it last played.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite(string name = "Sprite") { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name = "AudioClip") { this.name = name; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
	}

	public class Animator : Behaviour
	{
		/// <summary>The state last played.</summary>
		public string state;
		public void Play(string stateName) { state = stateName; }
	}

	public class ParticleSystem : Component
	{
		/// <summary>Particles emitted so far.</summary>
		public int emitted { get; private set; }
		public void Play() { }
		public void Emit(int count) { emitted += count; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop;
		public bool isPlaying { get; private set; }
		/// <summary>The clip last played, by Play or PlayOneShot.</summary>
		public AudioClip lastPlayed { get; private set; }
		public void Play() { isPlaying = clip != null; lastPlayed = clip; }
		public void PlayOneShot(AudioClip one) { lastPlayed = one; }
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Scrollbar : Behaviour
	{
		public float value;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }

	public enum EventTriggerType { PointerClick, Drag, BeginDrag, EndDrag }

	/// <summary>The Inspector's event wiring: the host adds entries, the EventSystem (Host.Click, Host.Drag) fires them.</summary>
	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene active;
		/// <summary>The build settings' scene list: a scene's build index is its place here.</summary>
		public static readonly List<string> buildScenes = new List<string>();
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static void Reset(string first)
		{
			sceneLoaded = null;
			if (!buildScenes.Contains(first)) buildScenes.Add(first);
			active = new Scene { name = first, buildIndex = buildScenes.IndexOf(first) };
		}

		public static Scene GetActiveScene() { return active; }

		/// <summary>The scene becomes active, every object not kept by DontDestroyOnLoad goes, sceneLoaded fires
		/// (where the host builds the new scene), and the kept behaviours get OnLevelWasLoaded.</summary>
		public static void LoadScene(string sceneName)
		{
			if (!buildScenes.Contains(sceneName)) buildScenes.Add(sceneName);
			foreach (GameObject go in Host.objects.ToArray())
				if (go != null && go.transform.parent == null && !go.keptOnLoad) Object.Destroy(go);
			GameObject[] kept = Host.objects.ToArray();
			active = new Scene { name = sceneName, buildIndex = buildScenes.IndexOf(sceneName) };
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
			foreach (GameObject go in kept)
				if (go != null && go.activeInHierarchy)
					foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Host.Call(mb, "OnLevelWasLoaded", active.buildIndex);
		}
	}
}
