// Stand-in for the Unity player's loop (not Unity): frames, time, coroutines and scene loads. Scenes are
// built by code that the host registers by name, in place of Unity's scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: what the Unity player does around the scripts.</summary>
	public static class Engine
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static bool quit;

		static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> loads = new List<(string, LoadSceneMode, AsyncOperation)>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Action> later = new List<Action>();
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float until;
			public int after;
		}

		/// <summary>Runs an action at the start of the next frame, as a platform plug-in's callback reaches the scripts.</summary>
		public static void NextFrame(Action action) => later.Add(action);

		/// <summary>
		/// One frame: time moves on, callbacks queued by NextFrame run, pending scene loads take effect, then Start,
		/// Update and coroutines.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			frame++;
			Time.time += deltaTime * Time.timeScale;
			foreach (var action in later.ToArray())
			{
				later.Remove(action);
				Guard(action);
			}
			foreach (var load in loads.ToArray())
			{
				loads.Remove(load);
				Load(load.name, load.mode, load.op);
			}
			foreach (var b in Live())
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (var b in Live())
				if (b.started && b.isActiveAndEnabled)
					Call(b, "Update");
			foreach (var r in routines.ToArray())
				if (r.after < frame && Time.time >= r.until)
					Step(r);
		}

		static Behaviour[] Live() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Behaviour>()).Where(b => b.awoke).ToArray();

		internal static void Queue(string name, LoadSceneMode mode, AsyncOperation op) => loads.Add((name, mode, op));

		static void Load(string name, LoadSceneMode mode, AsyncOperation op)
		{
			if (mode == LoadSceneMode.Single)
				foreach (var g in GameObject.all.ToArray())
					if (!g.kept && g.transform.parent == null)
						g.Kill();
			var made = GameObject.building = new List<GameObject>();
			try
			{
				scenes[name]();
			}
			finally
			{
				GameObject.building = null;
			}
			made.ForEach(g => g.loaded = true);
			made.Where(g => g.transform.parent == null).ToList().ForEach(g => g.Refresh());
			if (op != null)
				op.isDone = true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		/// <summary>Runs a coroutine to its next yield; it ends with its object's destruction or deactivation.</summary>
		static void Step(Routine r)
		{
			routines.Remove(r);
			if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
				return;
			bool more = false;
			Guard(() => more = r.body.MoveNext());
			if (!more)
				return;
			r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
			r.after = frame;
			routines.Add(r);
		}

		internal static void Call(Behaviour b, string method)
		{
			var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				Guard(() => m.Invoke(b, null));
		}

		/// <summary>An exception from a script is printed and the game goes on, as in Unity's console.</summary>
		public static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				e = (e as TargetInvocationException)?.InnerException ?? e;
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	/// <summary>A load takes effect at the start of the next frame.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => Engine.Queue(name, mode, null);

		public static AsyncOperation LoadSceneAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.Queue(name, LoadSceneMode.Single, op);
			return op;
		}
	}
}
