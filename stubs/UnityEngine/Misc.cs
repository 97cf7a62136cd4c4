// Stand-in for the rest of the Unity engine that the scripts call (not Unity): prefs kept in a text file,
// log, maths, settings, audio that prints the clip it plays, and a renderer that only keeps its texture offset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Kept in PlayerPrefs.txt in the working directory, a key, a type letter and a value a line.</summary>
	public static class PlayerPrefs
	{
		const string Path = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs => prefs ??= File.Exists(Path)
			? File.ReadAllLines(Path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key) => Prefs.TryGetValue(key, out var v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : 0;
		public static string GetString(string key) => Prefs.TryGetValue(key, out var v) && v[0] == 's' ? v.Substring(1) : "";
		public static void SetInt(string key, int value) => Set(key, "i" + value);
		public static void SetString(string key, string value) => Set(key, "s" + value);

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		static void Set(string key, string value)
		{
			Prefs[key] = value;
			Save();
		}

		static void Save() => File.WriteAllLines(Path, Prefs.Select(p => p.Key + "\t" + p.Value));
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) => (this.x, this.y) = (x, y);
		public override string ToString() => $"({x:0.###}, {y:0.###})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class QualitySettings
	{
		// Nothing is rendered, so the level changes nothing.
		public static void SetQualityLevel(int index)
		{
		}
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

		public static void Quit() => Engine.quit = true;
	}

	public class HideInInspector : Attribute
	{
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public bool mute { get; set; }

		public void PlayOneShot(AudioClip clip)
		{
			if (!mute)
				Console.WriteLine("PlayOneShot " + clip.name);
		}
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }
		public void SetTextureOffset(string property, Vector2 offset) => mainTextureOffset = offset;
	}

	public class Renderer : Component
	{
		public Material material { get; } = new Material();
	}
}
