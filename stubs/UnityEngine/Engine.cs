// Stands in for the Unity engine (not Unity's code): the frame loop, the messages it sends by name,
// Invoke and coroutine timers in scaled time, destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Timer
		{
			internal MonoBehaviour owner;
			internal string method;
			internal IEnumerator routine;
			internal float due;
			internal float rate;
			internal int frame;
		}

		internal static List<Timer> timers = new List<Timer>();
		private static List<Object> endOfFrame = new List<Object>();
		private static List<KeyValuePair<float, Object>> later = new List<KeyValuePair<float, Object>>();
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static int loading;
		internal static string pendingLevel;
		internal static int loads;

		/// <summary>A method of that name and parameter count, private ones and base classes' too.</summary>
		internal static MethodInfo Method(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length >= args
							&& x.GetParameters().Count(p => !p.IsOptional) <= args);
				}
				methods[key] = m;
			}
			return m;
		}

		internal static object Call(Component target, string name, params object[] args)
		{
			MethodInfo m = Method(target.GetType(), name, args.Length);
			if (m == null) return null;
			object[] all = m.GetParameters().Select((p, i) => i < args.Length ? args[i] : p.DefaultValue).ToArray();
			try {
				return m.Invoke(target, all);
			} catch (TargetInvocationException e) {
				Debug.Log("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		/// <summary>Calls the method on every component of the object that has it; false when none has.</summary>
		internal static bool Send(GameObject go, string name, object[] args)
		{
			bool found = false;
			foreach (Component c in go.components.ToList()) {
				if (!c.destroyed && Method(c.GetType(), name, args.Length) != null) {
					found = true;
					Call(c, name, args);
				}
			}
			return found;
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			if (loading > 0 || mb.destroyed) return;
			bool active = mb.gameObject.activeInHierarchy;
			if (active && !mb.awoken) {
				mb.awoken = true;
				Call(mb, "Awake");
			}
			bool on = active && mb.enabled && !mb.destroyed;
			if (on && !mb.live) {
				mb.live = true;
				Call(mb, "OnEnable");
			} else if (!on && mb.live) {
				mb.live = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void Activated(GameObject go)
		{
			if (loading > 0) return;
			foreach (Component c in go.components.ToList()) {
				if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
				else c.Activated();
			}
		}

		/// <summary>Coroutines stop when their object goes inactive; Invoke goes on.</summary>
		internal static void Deactivated(GameObject go)
		{
			timers.RemoveAll(t => t.routine != null && t.owner.gameObject == go);
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Refresh(mb);
		}

		internal static Object Instantiate(Object original)
		{
			Prefab prefab = (Prefab)original;
			int mark = GameObject.lastId;
			loading++;
			GameObject go = prefab.build();
			loading--;
			go.name = prefab.name + "(Clone)";
			Wake(mark);
			return go;
		}

		/// <summary>Objects built after the mark wake in the order built.</summary>
		private static void Wake(int mark)
		{
			if (loading > 0) return;
			foreach (GameObject go in GameObject.all.Where(g => g.id > mark).ToList()) {
				if (!go.destroyed && go.activeInHierarchy) Activated(go);
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (t > 0f) later.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
			else endOfFrame.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				c.destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null)) {
					if (mb.live) Call(mb, "OnDisable");
					if (mb.awoken) Call(mb, "OnDestroy");
					timers.RemoveAll(x => x.owner == mb);
				}
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (GameObject g in go.Tree()) {
				g.destroyed = true;
				foreach (Component c in g.components.ToList()) DestroyNow(c);
				GameObject.all.Remove(g);
			}
			go.transform.parent = null;
		}

		internal static void LoadLevel(string name)
		{
			pendingLevel = null;
			loads++;
			foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(go);
			Application.loadedLevelName = name;
			int mark = GameObject.lastId;
			loading++;
			Application.scenes[name]();
			loading--;
			Wake(mark);
		}

		internal static void DestroyAll()
		{
			foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
		}

		private static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.live;
		}

		/// <summary>One frame of 1/50 s: Start, FixedUpdate and the bodies' motion, Update, then timers.</summary>
		internal static void Frame()
		{
			// A level asked for through LoadLevelAsync is loaded whole at the start of the next
			// frame, whereas Unity loads it in the background over several frames.
			if (pendingLevel != null) LoadLevel(pendingLevel);
			List<MonoBehaviour> all = GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour mb in all) {
				if (Runs(mb) && !mb.started) {
					mb.started = true;
					Call(mb, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame whenever timeScale is above zero, and bodies
			// move by the unscaled fixedDeltaTime. Unity runs fixed steps by scaled time, so at
			// timeScale 0.5 it would run about one every other frame.
			if (Time.timeScale > 0f) {
				foreach (MonoBehaviour mb in all) {
					if (Runs(mb) && mb.started) Call(mb, "FixedUpdate");
				}
				foreach (Rigidbody body in GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList()) {
					if (!body.isKinematic) body.transform.position += body.velocity * Time.fixedDeltaTime;
				}
			}
			foreach (MonoBehaviour mb in all) {
				if (Runs(mb) && mb.started) Call(mb, "Update");
			}
			Time.time += Time.deltaTime;
			Time.unscaledTime += Time.fixedDeltaTime;
			Time.frameCount++;
			RunTimers();
			foreach (KeyValuePair<float, Object> entry in later.Where(e => e.Key <= Time.time).ToList()) {
				later.Remove(entry);
				endOfFrame.Add(entry.Value);
			}
			List<Object> doomed = endOfFrame.ToList();
			endOfFrame.Clear();
			foreach (Object obj in doomed) DestroyNow(obj);
		}

		private static void RunTimers()
		{
			while (true) {
				Timer next = timers.Where(t => t.due <= Time.time && t.frame < Time.frameCount)
					.OrderBy(t => t.due).FirstOrDefault();
				if (next == null) return;
				if (next.routine != null) {
					timers.Remove(next);
					Step(next);
				} else {
					if (next.rate > 0f) next.due += next.rate;
					else timers.Remove(next);
					Call(next.owner, next.method);
				}
			}
		}

		/// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.</summary>
		internal static void Step(Timer co)
		{
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) return;
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.Log("Exception in coroutine of " + co.owner.GetType().Name + ": " + e);
				return;
			}
			if (!more) return;
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.due = Time.time + (wait != null ? wait.seconds : 0f);
			co.frame = Time.frameCount;
			timers.Add(co);
		}
	}
}
