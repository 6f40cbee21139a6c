// Stands in for Unity's player (not Unity's code): reads one command a line, runs frames, and after
// each command prints the screen, every active Text as "ObjectName: text". See README for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	internal static class ConsolePlayer
	{
		internal static void Run(string firstScene, string[] args, TextReader input)
		{
			int p = Array.IndexOf(args, "--platform");
			if (p >= 0 && p + 1 < args.Length) Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[p + 1]);
			Engine.LoadLevel(firstScene);
			Engine.Frame();
			PrintScreen();
			string line;
			while (!Application.quitting && (line = input.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				int loads = Engine.loads;
				Execute(line);
				// A scene loaded by the command gets its first frame before the screen prints.
				if (loads != Engine.loads) Frames(1);
				if (!Application.quitting) PrintScreen();
			}
			// Quit and the end of input destroy every object, so OnDestroy runs.
			Engine.DestroyAll();
		}

		private static void PrintScreen()
		{
			Console.WriteLine("-- " + Application.loadedLevelName + " --");
			foreach (GameObject go in GameObject.all.Where(g => g.activeInHierarchy)) {
				foreach (UI.Text text in go.components.OfType<UI.Text>().Where(t => t.enabled)) {
					Console.WriteLine(go.name + ": " + text.text.Replace("\n", " / "));
				}
			}
		}

		private static void Frames(int count)
		{
			for (int i = 0; i < count && !Application.quitting; i++) Engine.Frame();
		}

		private static void Execute(string line)
		{
			List<string> words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value).ToList();
			string command = words[0];
			float number;
			if (command == "quit" && words.Count == 1) {
				Application.Quit();
			} else if (command == "wait" && words.Count == 2 && Number(words[1], out number)) {
				Frames((int)Math.Round(number / Time.fixedDeltaTime));
			} else if (command == "key" && words.Count == 2 && Enum.IsDefined(typeof(KeyCode), words[1])) {
				Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
				Frames(1);
				Input.keyDown = KeyCode.None;
			} else if (command == "drag" && words.Count == 2 && Number(words[1], out number)) {
				Input.mousePosition = new Vector3(400, 300, 0);
				Input.mouseDown = true;
				Frames(1);
				Input.mouseDown = false;
				Input.mouseUp = true;
				Input.mousePosition.x += number;
				Frames(1);
				Input.mouseUp = false;
			} else if (command == "set" && words.Count == 4) {
				Set(words[1], words[2], words[3]);
			} else if (command == "get" && words.Count == 3) {
				Set(words[1], words[2], null);
			} else if (words.Count >= 2) {
				Message(words[0], words[1], words.Skip(2).ToList());
			} else {
				Console.WriteLine("unknown command: " + line);
			}
		}

		private static bool Number(string word, out float value)
		{
			return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		private static GameObject Active(string name)
		{
			return GameObject.all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		private static GameObject Find(string name)
		{
			return Active(name) ?? GameObject.all.FirstOrDefault(g => g.name == name);
		}

		/// <summary>
		/// Sets a public field or property of a component, as the inspector or the physics would, or
		/// prints it when no value is given (an asset by its name). What is printed may be a path
		/// through the component's members, as in MeshRenderer.material.mainTexture.
		/// </summary>
		private static void Set(string objectName, string member, string value)
		{
			GameObject go = Find(objectName);
			string[] parts = member.Split('.');
			// Only get follows a longer path: a set through a struct would change a copy.
			object c = go == null || (value != null && parts.Length != 2) ? null : go.components.FirstOrDefault(x => x.GetType().Name == parts[0]);
			MemberInfo m = null;
			for (int i = 1; i < parts.Length && c != null; i++) {
				m = c.GetType().GetMember(parts[i]).FirstOrDefault(x => x is FieldInfo || x is PropertyInfo);
				if (m == null || i == parts.Length - 1) break;
				c = Read(m, c);
			}
			if (m == null || c == null) {
				Console.WriteLine("unknown object or member: " + objectName + " " + member);
				return;
			}
			FieldInfo f = m as FieldInfo;
			if (value == null) {
				object read = Read(m, c);
				Console.WriteLine(objectName + " " + member + " = " + (read is Object ? ((Object)read).name : read));
				return;
			}
			Type type = f != null ? f.FieldType : ((PropertyInfo)m).PropertyType;
			object converted = Convert(value, type);
			if (f != null) f.SetValue(c, converted);
			else ((PropertyInfo)m).SetValue(c, converted, null);
			Frames(1);
		}

		private static object Read(MemberInfo m, object owner)
		{
			FieldInfo f = m as FieldInfo;
			return f != null ? f.GetValue(owner) : ((PropertyInfo)m).GetValue(owner, null);
		}

		/// <summary>Sends the message to the active object of that name, with the words as its arguments.</summary>
		private static void Message(string objectName, string method, List<string> words)
		{
			GameObject go = Active(objectName);
			if (go == null) {
				Console.WriteLine("no active object: " + objectName);
				return;
			}
			MethodInfo m = go.components.Select(c => Engine.Method(c.GetType(), method, words.Count)).FirstOrDefault(x => x != null);
			if (m == null) {
				Console.WriteLine(objectName + " has no method " + method + " taking " + words.Count + " arguments");
				return;
			}
			ParameterInfo[] parameters = m.GetParameters();
			object[] args = new object[words.Count];
			for (int i = 0; i < args.Length; i++) {
				args[i] = Convert(words[i], parameters[i].ParameterType);
				if (args[i] == null) {
					Console.WriteLine("no object for argument: " + words[i]);
					return;
				}
			}
			// What the renderer would know when it sends these.
			if (method == "OnBecameVisible" || method == "OnBecameInvisible") {
				foreach (Renderer r in go.components.OfType<Renderer>()) r.isVisible = method == "OnBecameVisible";
			}
			Engine.Send(go, method, args);
			Frames(1);
		}

		private static object Convert(string word, Type type)
		{
			if (type == typeof(string)) return word.Trim('"');
			if (type.IsPrimitive) {
				try {
					return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
				} catch (FormatException) {
					return null;
				}
			}
			// Only an active object can touch or be touched.
			GameObject go = Active(word);
			if (go == null) return null;
			if (type == typeof(GameObject)) return go;
			if (type == typeof(Transform)) return go.transform;
			Collider collider = go.GetComponent<Collider>();
			if (type == typeof(Collision)) return collider ? new Collision { collider = collider } : null;
			return collider;
		}
	}
}
