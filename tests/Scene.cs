using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The host's part for the tests and the example: builds a scene's objects with blank placeholders and wires them as
/// the Inspector did. Every object carries an Image, as the scenes' UI objects do.
/// </summary>
public static partial class Scene
{
	/// <summary>A fresh host with a main camera 100 units in front of the canvas.</summary>
	public static void Begin(string sceneName = "Menu")
	{
		Host.Reset(sceneName);
		Camera();
	}

	public static Camera Camera()
	{
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.transform.position = new Vector3(0f, 0f, -100f);
		return cam.AddComponent<Camera>();
	}

	public static GameObject Obj(string name, float x = 0f, float y = 0f, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.AddComponent<UnityEngine.UI.Image>();
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.position = new Vector3(x, y, 0f);
		go.SetActive(active);
		return go;
	}

	/// <summary>Objects named 0..n-1 (the scripts read ids from names), each one unit right of the last.</summary>
	public static GameObject[] Objs(int n, float x = 0f, float y = 0f, GameObject parent = null, bool active = true)
	{
		return Enumerable.Range(0, n).Select(i => Obj(i.ToString(), x + i, y, parent, active)).ToArray();
	}

	public static T With<T>(this GameObject go) where T : Component
	{
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>A behaviour built inactive, wired, then activated (Awake, OnEnable) and run to its Start.</summary>
	public static T Build<T>(Action<T> wire = null, string name = null) where T : MonoBehaviour
	{
		var go = new GameObject(name ?? typeof(T).Name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		wire?.Invoke(c);
		go.SetActive(true);
		Host.Frame();
		return c;
	}

	/// <summary>An EventTrigger entry, as the Inspector wired it.</summary>
	public static GameObject On(this GameObject go, EventTriggerType type, Action call)
	{
		var entry = new EventTrigger.Entry { eventID = type };
		entry.callback.AddListener(_ => call());
		go.With<EventTrigger>().triggers.Add(entry);
		return go;
	}

	/// <summary>BeginDrag, Drag and EndDrag entries.</summary>
	public static GameObject Drags(this GameObject go, Action begin, Action drag, Action end)
	{
		return go.On(EventTriggerType.BeginDrag, begin).On(EventTriggerType.Drag, drag).On(EventTriggerType.EndDrag, end);
	}

	/// <summary>Drags the object from where it stands to the target's position.</summary>
	public static bool DragTo(this GameObject go, GameObject target)
	{
		return Host.Drag(go, go.transform.position, target.transform.position);
	}

	public static bool DragTo(this GameObject go, float x, float y)
	{
		return Host.Drag(go, go.transform.position, new Vector3(x, y, 0f));
	}

	/// <summary>A fresh scene played as level 3, level 0 unlocked, with the sounds.</summary>
	public static SettingsManager Level(string scene)
	{
		Begin(scene);
		PlayerPrefs.SetString("Level", "1000000000000000000");
		PlayerPrefs.SetInt("CurLevel", 3);
		return Sounds();
	}

	/// <summary>The wiring a test leaves unset: the settings panel and a blank placeholder for each GameObject and
	/// ParticleSystem field; the finish UI and the objects named in hidden start hidden.</summary>
	public static void Placeholders(MonoBehaviour m, SettingsManager settings, string hidden = "")
	{
		string[] off = ("nextBtn moreBtn flowerP hAd " + hidden).Split(' ');
		foreach (var f in m.GetType().GetFields().Where(f => f.GetValue(m) == null))
			f.SetValue(m, f.FieldType == typeof(SettingsManager) ? settings
				: f.FieldType == typeof(ParticleSystem) ? Obj(f.Name).AddComponent<ParticleSystem>()
				: f.FieldType == typeof(GameObject) ? Obj(f.Name, active: !off.Contains(f.Name)) : null);
	}

	/// <summary>An AudioManager (tag Player) with a source for each sound and a settings panel that plays through it.</summary>
	public static SettingsManager Sounds()
	{
		var audio = Build<AudioManager>(a =>
		{
			a.tag = "Player";
			foreach (var f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
			{
				var source = Obj(f.Name, parent: a.gameObject).AddComponent<AudioSource>();
				source.clip = new AudioClip(f.Name);
				f.SetValue(a, source);
			}
			a.BGMClips = Clips("bgm", 3);
			a.clips = Clips("clip", 20);
			a.particleClips = Clips("particle", 10);
		});
		return Build<SettingsManager>(null, "SettingPanel");
	}

	/// <summary>The name of the clip that the kept AudioManager's source last played, or null.</summary>
	public static string Played(System.Func<AudioManager, AudioSource> source)
	{
		AudioClip clip = source(GameObject.FindWithTag("Player").GetComponent<AudioManager>()).lastPlayed;
		return clip == null ? null : clip.name;
	}

	public static AudioClip[] Clips(string name, int n)
	{
		return Enumerable.Range(0, n).Select(i => new AudioClip(name + i)).ToArray();
	}

	public static Sprite[] Sprites(string name, int n)
	{
		return Enumerable.Range(0, n).Select(i => new Sprite(name + i)).ToArray();
	}
}
