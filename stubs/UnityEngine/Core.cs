// Stands in for the Unity engine (not Unity's code): vectors, time, input, the application, resources,
// saved preferences and the plain components (sound, bodies, colliders, renderers) that the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float time;
		public static float unscaledTime;
		public static int frameCount;
		public static float fixedDeltaTime = 0.02f;

		/// <summary>A frame is 1/50 s of game time.</summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	public enum KeyCode { None, Escape, Return, Space }

	public static class Input
	{
		internal static KeyCode keyDown;
		internal static bool mouseDown, mouseUp;

		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
		/// <summary>
		/// Only button 0 ever reports here; Unity also tracks the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool quitting;

		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "";

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void LoadLevelAsync(string name) { Engine.pendingLevel = name; }
		public static void Quit() { quitting = true; }
		/// <summary>
		/// This only prints the address, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			assets.TryGetValue(path, out asset);
			return asset;
		}

		/// <summary>
		/// Nothing is unloaded and nothing is returned. In Unity this frees unreferenced assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	/// <summary>Kept in a file: PLAYERPREFS_FILE, else one under the user's home. Read at first use.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string FilePath {
			get {
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-playerprefs") : path;
			}
		}

		private static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		public static void SetString(string key, string value) { Values[key] = value; }

		public static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : "";
		}

		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(e => e.Key + "\t" + e.Value).ToArray());
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	/// <summary>There is no physics scene: a ray hits nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class Collision
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	/// <summary>A blank placeholder with a name and a length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length;
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	/// <summary>Play prints the clip's name (nothing while muted); it plays for the clip's length.</summary>
	public class AudioSource : Behaviour
	{
		private bool playing;
		private float endTime;

		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute, playOnAwake;
		public AudioRolloffMode rolloffMode;

		public bool isPlaying { get { return playing && (loop || Time.unscaledTime < endTime); } }

		public void Play()
		{
			playing = true;
			endTime = Time.unscaledTime + (clip ? clip.length : 0f);
			if (!mute) Console.WriteLine("sound: " + (clip ? clip.name : "(none)"));
		}

		public void Stop() { playing = false; }
	}

	/// <summary>No gravity, no collisions: AddForce changes the velocity and the frame moves the body.</summary>
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool isKinematic;
		public Vector3 velocity;

		public void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
	}

	public class MeshCollider : Collider
	{
		public bool convex;
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// This is always true here, whereas Unity sets isVisible from whether any camera sees the
		/// renderer.
		/// </summary>
		public bool isVisible = true;
		public Material material;
		public Material[] materials = new Material[1];
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Light : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		/// <summary>The active object tagged MainCamera that has a Camera.</summary>
		public static Camera main {
			get { return GameObject.all.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				// An unknown name creates a fresh state with speed 1, whereas Unity's Animation
				// indexer gives null for a clip it lacks.
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}
	}

	public class Animator : Behaviour
	{
	}

	/// <summary>Alive for its duration after its object is activated.</summary>
	public class ParticleSystem : Component
	{
		private float startTime;

		public float duration = 1f;

		internal override void Activated() { startTime = Time.time; }

		/// <summary>
		/// withChildren is ignored, unlike Unity, which then also checks child particle systems.
		/// </summary>
		public bool IsAlive(bool withChildren) { return Time.time < startTime + duration; }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}
}
