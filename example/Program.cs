// The start: a console host that does the engine's part. It builds the scenes (Scenes.cs), loads the
// main menu and then takes the player's actions from standard input, one a line (see README).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {
	public static void Main(string[] args) {
		// Save paths are built from persistentDataPath, so it is set first: the first argument if
		// given, else a JigsawPuzzle folder under the user's local application data.
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "JigsawPuzzle");
		Scenes.Register();
		// LoadLevel only marks the scene as pending; the frame that follows builds the menu and
		// wakes its objects, so the first command already finds them.
		Application.LoadLevel("mainmenu");
		Engine.Frame();
		for (string line; (line = Console.ReadLine()) != null; ) Run(line);
	}

	public static void Run(string line) {
		// Runs of spaces give no empty words, so a blank line has no first word and falls to case
		// null.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault()) {
			case null: break;
			case "load": Application.LoadLevel(words[1]); Engine.Frame(); break;
			case "click": Click(words[1], words[2], words.ElementAtOrDefault(3)); break;
			// Runs frames until that much simulated real time has passed: at the default 30 frames
			// a second, wait 1 runs 30 frames, the small margin keeping float rounding from adding
			// a 31st.
			case "wait": Engine.Run(Number(words[1])); break;
			case "pinch": Pinch(Number(words[1]), Number(words[2])); break;
			// The rest of the line is joined back, so names with spaces, such as Main Camera, can
			// be shown.
			case "show": if (words.Length > 1) Show(string.Join(" ", words.Skip(1))); else Show(); break;
			default: Console.WriteLine("Unknown command: " + line); break;
		}
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
	/// <summary>
	/// Searches every object, inactive ones too, unlike GameObject.Find in Click, which sees only
	/// active objects.
	/// </summary>
	static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);

	// What a UI button does: calls the public method on the component of the active object that has it.
	static void Click(string objectName, string method, string argument) {
		GameObject target = GameObject.Find(objectName);
		Component owner = target?.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethod(method) != null);
		if (owner == null) {
			Console.WriteLine(target == null ? "No active object " + objectName : "No method " + method + " on " + objectName);
			return;
		}
		MethodInfo m = owner.GetType().GetMethod(method);
		// Only the first parameter is filled: a GameObject or component argument is looked up by
		// object name, inactive objects included, and anything else is converted from text in the
		// invariant culture, so 0.5 becomes 0.5f on any machine.
		Type type = m.GetParameters().FirstOrDefault()?.ParameterType;
		object value = type == null ? null
			: type == typeof(GameObject) ? Find(argument)
			: typeof(Component).IsAssignableFrom(type) ? Find(argument)?.GetComponent(type)
			: Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
		// An exception thrown inside the called method is printed and the host goes on reading
		// commands.
		try {
			m.Invoke(owner, type == null ? null : new[] { value });
		} catch (TargetInvocationException e) {
			Console.WriteLine(e.InnerException);
		}
	}

	// Two fingers about the screen's centre move from one distance apart to the other over 10 frames,
	// then lift.
	static void Pinch(float from, float to) {
		// Eleven steps, i from 0 to 10, one frame each: pinch 100 300 puts the fingers 100 apart,
		// then 120, and at i = 5 at x 540 and 740 on y 400 of the 1280 by 800 screen.
		for (int i = 0; i <= 10; i++) {
			float half = (from + (to - from) * i / 10) / 2;
			EasyTouch.Touch(new Vector2(Screen.width / 2f - half, Screen.height / 2f), new Vector2(Screen.width / 2f + half, Screen.height / 2f));
			Engine.Frame();
		}
		// Touching with no fingers ends the pinch, and one more frame lets the game react to it.
		EasyTouch.Touch();
		Engine.Frame();
	}

	static void Show() {
		Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time {Time.time:0.###}, timeScale {Time.timeScale}, persistentDataPath {Application.persistentDataPath}");
		foreach (FieldInfo f in typeof(GlobalVars).GetFields()) Console.WriteLine($"  GlobalVars.{f.Name} = {Format(f.GetValue(null))}");
	}

	static void Show(string objectName) {
		GameObject target = Find(objectName);
		if (target == null) {
			Console.WriteLine("No object " + objectName);
			return;
		}
		Console.WriteLine($"{target.name}: active {target.activeSelf}, position {target.transform.position}, rotation {target.transform.rotation.eulerAngles}");
		foreach (Component c in target.GetComponents<Component>().Where(c => !(c is Transform))) {
			Console.WriteLine("  " + c.GetType().Name);
			foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance).Where(m => m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object))) {
				if (m is FieldInfo f) Console.WriteLine($"    {m.Name} = {Format(f.GetValue(c))}");
				if (m is PropertyInfo p && p.GetIndexParameters().Length == 0) Console.WriteLine($"    {m.Name} = {Format(p.GetValue(c))}");
			}
		}
	}

	static string Format(object value) {
		// Strings and engine objects are printed whole even though string and Transform are
		// enumerable; other collections print as [a, b] with each item formatted the same way, and
		// null prints as null.
		return value is UnityEngine.Object || value is string || !(value is IEnumerable list) ? value?.ToString() ?? "null"
			: "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
	}
}
