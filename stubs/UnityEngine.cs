// A plain stand-in for the Unity engine (not Unity itself): just the members that the game's scripts,
// the DOTween replacement, the example and the tests call, and Engine.Frame, the host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute {
	}

	public static class Engine {

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour owner, IEnumerator routine, int frame, float at)> routines = new List<(MonoBehaviour, IEnumerator, int, float)>();
		internal static KeyCode[] keys = new KeyCode[0];
		static int frame;

		public static void Frame(float deltaTime, params KeyCode[] keysUp)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			keys = keysUp;
			foreach(MonoBehaviour b in objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()))
			{
				if(!b.gameObject.activeInHierarchy) continue;
				if(!b.started)
				{
					b.started = true;
					b.Send("Start");
				}
				if(b.gameObject.activeInHierarchy) b.Send("Update");
			}
			foreach(var r in routines.ToArray())
			{
				if(r.frame < frame && Time.time >= r.at && routines.Remove(r)) Step(r.owner, r.routine);
			}
		}

		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			Time.time = 0f;
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if(!routine.MoveNext()) return;
			var wait = routine.Current as WaitForSeconds;
			routines.Add((owner, routine, frame, Time.time + (wait == null ? 0f : wait.seconds)));
		}
	}

	public class Component {

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Does nothing here; Unity's Destroy removes the object, so in this host it stays and, if
		/// active, keeps getting Update.
		/// </summary>
		public static void Destroy(object obj)
		{
		}

		/// <summary>
		/// Only a null check here, while Unity's conversion also gives false for a destroyed
		/// object.
		/// </summary>
		public static implicit operator bool(Component component)
		{
			return component != null;
		}
	}

	public class MonoBehaviour : Component {

		internal bool awoken, started;

		internal void Send(string message)
		{
			var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null) method.Invoke(this, null);
		}

		internal void Enable(bool enable)
		{
			if(enable && !awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if(!enable) Engine.routines.RemoveAll(r => r.owner == this);
			Send(enable ? "OnEnable" : "OnDisable");
		}

		public void StartCoroutine(IEnumerator routine)
		{
			// Runs the routine to its first yield at once, as Unity does, but without Unity's
			// refusal to start one on an inactive object.
			Engine.Step(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.routines.RemoveAll(r => r.routine == routine);
		}
	}

	public class GameObject {

		public string name;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if(was != activeInHierarchy) Notify(value);
		}

		void Notify(bool enable)
		{
			foreach(MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			{
				b.Enable(enable);
			}
			foreach(Transform child in transform.children.ToArray())
			{
				if(child.gameObject.active) child.gameObject.Notify(enable);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			var b = component as MonoBehaviour;
			if(b != null && activeInHierarchy) b.Enable(true);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Transform : Component, IEnumerable {

		internal Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Vector3 localEulerAngles;
		public Quaternion rotation { get { return new Quaternion { eulerAngles = localEulerAngles }; } }

		public void SetParent(Transform parent)
		{
			if(this.parent != null) this.parent.children.Remove(this);
			this.parent = parent;
			// A null parent throws here, whereas Unity's SetParent(null) moves the transform to
			// the scene root.
			parent.children.Add(this);
		}

		public IEnumerator GetEnumerator()
		{
			return children.GetEnumerator();
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(d * a.x, d * a.y, d * a.z); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Vector2 {

		public float x, y;
		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion {

		public Vector3 eulerAngles;
	}

	public struct Rect {

		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public enum NetworkReachability {
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application {

		public static int targetFrameRate = -1;
		public static string persistentDataPath;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static event Action quitting;

		public static void Quit()
		{
			if(quitting != null) quitting();
		}

		public static void OpenURL(string url)
		{
			// Only writes the URL to standard output; Unity opens it in a browser or handling app.
			Console.WriteLine(url);
		}
	}

	public enum KeyCode {
		Escape = 27
	}

	public static class Input {

		public static bool GetKeyUp(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	public static class PlayerPrefs {

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Load()
		{
			var prefs = new Dictionary<string, int>();
			if(File.Exists(FilePath))
			{
				foreach(string line in File.ReadAllLines(FilePath))
				{
					string[] pair = line.Split('=');
					prefs[pair[0]] = int.Parse(pair[1]);
				}
			}
			return prefs;
		}

		public static int GetInt(string key)
		{
			int value;
			Load().TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value)
		{
			var prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Time {

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Random {

		static System.Random random = new System.Random();
		public static float value { get { return (float)random.NextDouble(); } }
	}

	public struct AnimatorStateInfo {

		public int nameHash;
	}

	public class Animator : Component {

		public string trigger;
		int state;

		public static int StringToHash(string name)
		{
			// Uses the .NET string hash rather than Unity's, so values match only within one
			// process.
			return name.GetHashCode();
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { nameHash = state };
		}

		public void SetTrigger(string name)
		{
			trigger = name;
		}

		public void Play(string stateName)
		{
			state = StringToHash(stateName);
		}
	}

	public class AudioSource : Component {

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class Texture2D {

		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public bool LoadImage(byte[] data)
		{
			try
			{
				// Only the width and height are kept; Unity's LoadImage also replaces the
				// texture's pixels.
				var image = StbImageSharp.ImageResult.FromMemory(data);
				width = image.Width;
				height = image.Height;
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}
	}

	public class Sprite {

		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The rect and pivot are ignored.
			return new Sprite { texture = texture };
		}
	}

	public class Material {

		public Texture2D mainTexture;
	}

	public class Renderer : Component {

		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {

		public Sprite sprite;
	}

	public class WWW : IDisposable {

		public string error, text;
		public byte[] bytes;

		public WWW(string url)
		{
			try
			{
				// Downloads synchronously in the constructor, so bytes, text or error are set at
				// once; Unity's WWW loads in the background and is checked with isDone or yielded
				// on.
				bytes = new System.Net.WebClient().DownloadData(url);
				text = System.Text.Encoding.UTF8.GetString(bytes);
			}
			catch(Exception e)
			{
				error = e.Message;
			}
		}

		public void Dispose()
		{
		}
	}

	public class WaitForSeconds {

		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Resources {

		public static void UnloadUnusedAssets()
		{
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component {

		public string text;
	}

	public class Image : Component {

		public Sprite sprite;
	}
}
