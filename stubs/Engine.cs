// Stand-in for the Unity engine (namespace UnityEngine) and TextMesh Pro (namespace TMPro), which no
// registry serves: only the members that the game's scripts and example/ call, doing plain work in
// memory. It is not the engine; example/ plays the host that builds the scene and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public enum SystemLanguage { Russian, English, French, Spanish, German, Polish, Unknown }

	public static class Application
	{
		// Read from the machine's locale: LANG=ru_RU.UTF-8 gives Russian.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				int i = Array.IndexOf(new[] { "ru", "en", "fr", "es", "de", "pl" }, lang.Length < 2 ? "" : lang.Substring(0, 2));
				return i < 0 ? SystemLanguage.Unknown : (SystemLanguage)i;
			}
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		// As in the engine, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		// The copy is named as the engine names a clone: "NAME(Clone)".
		public static T Instantiate<T>(T original) where T : Object => (original as GameObject).Copy(null, original.name + "(Clone)") as T;

		public static void DestroyObject(Object obj)
		{
			GameObject go = (GameObject)obj;
			go.transform.parent = null;
			go.Destroy();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class GameObject : Object
	{
		// The scene: every object that is not destroyed.
		public static List<GameObject> all = new List<GameObject>();
		List<Component> components = new List<Component>();
		public Transform transform;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			all.Add(this);
		}

		T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		// An animator plays its default clip again each time its object becomes active.
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if(!was && activeInHierarchy)
			{
				Enable();
			}
		}

		void Enable()
		{
			if(!active)
			{
				return;
			}
			foreach(Animator a in components.OfType<Animator>())
			{
				if(a.enabled && a.defaultClip != null)
				{
					a.Play(a.defaultClip);
				}
			}
			foreach(Transform t in transform.children)
			{
				t.gameObject.Enable();
			}
		}

		public T AddComponent<T>() where T : Component, new() => Attach(new T());
		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		internal GameObject Copy(Transform parent, string copyName)
		{
			GameObject go = new GameObject(copyName) { active = active };
			go.transform.parent = parent;
			go.transform.position = transform.position;
			go.transform.localScale = transform.localScale;
			foreach(Component c in components.Where(c => !(c is Transform)))
			{
				go.Attach(c.Copy());
			}
			foreach(Transform t in transform.children.ToArray())
			{
				t.gameObject.Copy(go.transform, t.gameObject.name);
			}
			return go;
		}

		internal void Destroy()
		{
			destroyed = true;
			all.Remove(this);
			foreach(Transform t in transform.children)
			{
				t.gameObject.Destroy();
			}
		}

		internal IEnumerable<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>().ToArray();
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform Find(string childName) => children.FirstOrDefault(t => t.gameObject.name == childName);
		public Transform FindChild(string childName) => Find(childName);
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class SpriteRenderer : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
		public Sprite sprite;
		public int sortingOrder;
	}

	public class BoxCollider2D : Component
	{
	}

	// Plays a clip by applying its end values at once. The clips are the scene's.
	public class Animator : Behaviour
	{
		public Dictionary<string, Action> clips = new Dictionary<string, Action>();
		public string defaultClip;
		public void Play(string clip) => clips[clip]();
	}

	// A music object is a copy of a scene's prefab holding an AudioSource: it plays while it is
	// active in the hierarchy. The clips played at a point are recorded by name.
	public class AudioSource : Behaviour
	{
		public static List<string> played = new List<string>();
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => played.Add(clip.name);
	}

	// The screen's coordinates are the world's.
	public class Camera : Behaviour
	{
		static Camera mainCamera;
		public static Camera main => mainCamera ?? (mainCamera = new GameObject("Main Camera").AddComponent<Camera>());
		public Vector3 ScreenToWorldPoint(Vector3 point) => point;
	}

	public static class Input
	{
		internal static bool released;
		public static Vector3 mousePosition;
		public static bool GetMouseButtonUp(int button) => button == 0 && released;
	}

	public struct RaycastHit2D
	{
		public Transform transform;
		public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
	}

	public static class Physics2D
	{
		// A zero-direction ray hits the 1 by 1 collider under the point, on an object active in the
		// hierarchy.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			GameObject go = GameObject.all.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<BoxCollider2D>() != null
				&& Math.Abs(g.transform.position.x - origin.x) < 0.5f && Math.Abs(g.transform.position.y - origin.y) < 0.5f);
			return new RaycastHit2D { transform = go?.transform };
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	// Kept as key=value lines in the file at path, which the host or a test may set.
	public static class PlayerPrefs
	{
		public static string path = "playerprefs.txt";
		static string loaded;
		static Dictionary<string, int> data;

		static Dictionary<string, int> Data
		{
			get
			{
				if(loaded != path)
				{
					loaded = path;
					data = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				}
				return data;
			}
		}

		public static void SetInt(string key, int value) => Data[key] = value;
		public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out int value) ? value : defaultValue;
		public static void Save() => File.WriteAllLines(path, Data.Select(p => p.Key + "=" + p.Value));
	}

	// Stand-in for the platform's leaderboard, a sign-in service: it keeps the scores reported, and
	// the host shows them when the leaderboard is opened.
	public static class Social
	{
		public static List<long> scores = new List<long>();
		public static bool shown;

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores.Add(score);
			callback(true);
		}

		public static void ShowLeaderboardUI() => shown = true;
	}

	// The host's part of the stand-in, not the engine's API: Awake once, then frames in which each
	// behaviour whose object is active in the hierarchy gets its Update, called as the engine calls
	// it. An exception is printed and the frame goes on.
	public static class Engine
	{
		static void Call(string method, bool all)
		{
			foreach(GameObject go in GameObject.all.ToArray())
			{
				foreach(MonoBehaviour mb in go.behaviours.Where(b => all || go.activeInHierarchy))
				{
					try
					{
						mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(mb, null);
					}
					catch(TargetInvocationException e)
					{
						Console.WriteLine(e.InnerException);
					}
				}
			}
		}

		public static void Awake() => Call("Awake", true);

		// One frame of deltaTime seconds; with a tap, the left button is released over that point.
		public static void Frame(float deltaTime, Vector3? tap)
		{
			Time.deltaTime = deltaTime;
			Input.released = tap != null;
			Input.mousePosition = tap ?? Input.mousePosition;
			Call("Update", false);
			Input.released = false;
		}
	}
}

namespace TMPro
{
	public class TextMeshPro : UnityEngine.Component
	{
		public string text = "";
		public int sortingOrder;
	}
}
