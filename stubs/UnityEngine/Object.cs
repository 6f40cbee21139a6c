// Stands in for the Unity engine (not Unity's code): objects, game objects, components and transforms,
// with only what the game's scripts call. Engine.cs runs their messages, timers and frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null and converts to false, as in Unity.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object ? this == (Object)o : o == null && !this;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate(original);
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			Engine.Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			go.transform.root.gameObject.kept = true;
		}
	}

	/// <summary>An asset registered by the start: Instantiate builds a fresh copy with its builder.</summary>
	internal class Prefab : Object
	{
		internal System.Func<GameObject> build;
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal static int lastId;
		internal int id;
		internal bool active = true;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			id = ++lastId;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			all.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			List<GameObject> tree = Tree();
			bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
			active = value;
			for (int i = 0; i < tree.Count; i++) {
				if (tree[i].activeInHierarchy != before[i]) {
					if (before[i]) Engine.Deactivated(tree[i]);
					else Engine.Activated(tree[i]);
				}
			}
		}

		internal List<GameObject> Tree()
		{
			List<GameObject> list = new List<GameObject> { this };
			foreach (Transform child in transform.children.ToList()) list.AddRange(child.gameObject.Tree());
			return list;
		}

		public T GetComponent<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Activated(this);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			Engine.Send(this, methodName, value == null ? new object[0] : new[] { value });
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that no active object carries gives null here, and no tag list is checked,
			// unlike Unity, which throws for a tag not defined in its tag manager.
			return all.FirstOrDefault(g => !g.destroyed && g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		/// <summary>
		/// The tag is read-only in this stub, while Unity's Component.tag can also be set.
		/// </summary>
		public string tag { get { return gameObject.tag; } }

		public bool CompareTag(string tag)
		{
			return gameObject.tag == tag;
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName, object value = null)
		{
			gameObject.SendMessage(methodName, value);
		}

		internal virtual void Activated()
		{
		}
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value) value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position {
			// World position here is only the sum of local positions up the parent chain, leaving
			// out the parents' rotation and scale, which Unity applies.
			get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
			set { localPosition = parentTransform ? value - parentTransform.position : value; }
		}

		public Transform root { get { return parentTransform ? parentTransform.root : this; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void Rotate(Vector3 eulers)
		{
			Vector3 e = localEulerAngles + eulers;
			// Angles are added per axis and wrapped with %, so a negative sum stays negative, e.g.
			// 10 plus -40 gives -30, whereas Unity rotates by quaternion and reports
			// localEulerAngles within 0 to 360.
			localEulerAngles = new Vector3(e.x % 360f, e.y % 360f, e.z % 360f);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				isEnabled = value;
				if (this is MonoBehaviour) Engine.Refresh((MonoBehaviour)this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public void Invoke(string methodName, float time)
		{
			Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Time.time + time, rate = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke()
		{
			Engine.timers.RemoveAll(t => t.owner == this && t.routine == null);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.Step(new Engine.Timer { owner = this, routine = routine });
			return new Coroutine();
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
