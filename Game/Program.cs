// The host: plays the Unity player's part. It loads "Preloader", then runs a command a line from standard
// input until its end or Application.Quit.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Main registers the scenes, queues the Preloader load and runs one frame so that load takes
/// effect. It then passes each input line to Run inside Guard, so a failing command is printed and
/// reading goes on. Run either prints the active object tree, advances frames, or reaches the first
/// active component of a named type by reflection to set a field or call a method. A field set or
/// call is followed by one frame.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		SceneManager.LoadScene("Preloader");
		// SceneManager.LoadScene only queues the load, so without this frame the first command
		// would find no Preloader objects.
		Engine.Frame(Scenes.Step);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Engine.Guard(() => Run(line.Trim()));
	}

	/// <summary>
	/// "wait S", "show", "Type.field=value", or "Type.Method [args]" on the active component of that type,
	/// which is followed by a frame.
	/// </summary>
	public static void Run(string line)
	{
		if (line == "show")
		{
			foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
				Show(root, 0);
			return;
		}
		if (line.StartsWith("wait "))
		{
			// Rounds up, so a partial step still costs a whole frame: with a step of 0.5, "wait
			// 1.2" runs 3 frames.
			for (int i = (int)Math.Ceiling(float.Parse(line.Substring(5), CultureInfo.InvariantCulture) / Scenes.Step); i > 0; i--)
				Engine.Frame(Scenes.Step);
			return;
		}
		if (line == "")
			return;
		int dot = line.IndexOf('.');
		// With no dot the name is empty, so the lookup fails with "no type".
		var type = typeof(Program).Assembly.GetType(line.Substring(0, Math.Max(dot, 0))) ?? throw new ArgumentException("no type in " + line);
		var target = Object.FindObjectsOfType(type).FirstOrDefault() ?? throw new ArgumentException("no active " + type.Name);
		string[] call = line.Substring(dot + 1).Split(' ', 2);
		string[] set = call[0].Split('=', 2);
		if (set.Length == 2)
		{
			var field = type.GetField(set[0]) ?? throw new ArgumentException("no field " + set[0]);
			// A value cut at the first space is rejoined here, so field text may hold spaces.
			field.SetValue(target, Convert.ChangeType(set[1] + (call.Length > 1 ? " " + call[1] : ""), field.FieldType, CultureInfo.InvariantCulture));
		}
		else
		{
			var method = type.GetMethod(call[0]) ?? throw new ArgumentException("no method " + call[0]);
			var parameters = method.GetParameters();
			// A one-parameter method gets everything after the first space as one argument, spaces
			// included.
			string[] words = parameters.Length == 1 ? new[] { call[1] } : call.Length > 1 ? call[1].Split(' ') : new string[0];
			var args = parameters.Select((p, i) => Convert.ChangeType(words[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
			// A returned IEnumerator runs as a coroutine on the target, stepped to its first yield
			// at once.
			if (method.Invoke(target, args) is IEnumerator routine)
				((MonoBehaviour)target).StartCoroutine(routine);
		}
		Engine.Frame(Scenes.Step);
	}

	/// <summary>Prints an active object and what it shows, then its children, indented by depth.</summary>
	static void Show(Transform t, int depth)
	{
		if (!t.gameObject.activeInHierarchy)
			return;
		string line = new string(' ', 2 * depth) + t.gameObject.name;
		foreach (var c in t.gameObject.GetComponents<Component>())
			line += c switch
			{
				UnityEngine.UI.Text x => " \"" + x.text + "\"",
				UnityEngine.UI.Image x => " [" + x.sprite?.name + " fill " + x.fillAmount + "]",
				UnityEngine.UI.Toggle x => x.isOn ? " (on)" : " (off)",
				UnityEngine.UI.Button x => x.interactable ? "" : " (not interactable)",
				UnityEngine.UI.InputField x => " [" + x.text + "]",
				Renderer x => " offset " + x.material.mainTextureOffset,
				RectTransform x => " scale " + x.localScale,
				_ => ""
			};
		// The position is left out at the origin.
		if ((t.position.x, t.position.y, t.position.z) != (0f, 0f, 0f))
			line += " at " + t.position;
		Console.WriteLine(line);
		foreach (Transform child in t)
			Show(child, depth + 1);
	}
}
