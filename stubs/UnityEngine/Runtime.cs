// Stand-in for the Unity engine (a host, not rebuilt): Time, Debug, Random, Mathf, Resources and
// TextAsset. Resources reads text files under Resources/ of the output and the prefabs the host
// registered; a path with nothing behind it gives a blank placeholder (missing art).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			System.Console.Error.WriteLine(message);
		}
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static float value
		{
			get { return (float)random.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(System.Math.PI / 180);
		public const float Rad2Deg = (float)(180 / System.Math.PI);

		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
		public static float Floor(float f) { return (float)System.Math.Floor(f); }
		public static float Max(float a, float b) { return System.Math.Max(a, b); }

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * System.Math.Clamp(t, 0f, 1f);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// Host side: the object becomes an asset under the path, out of the scene, as a prefab that
		/// Instantiate copies active.
		/// </summary>
		public static void Register(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				LeaveScene(go);
				go.activeSelf = true;
			}
			assets[path] = asset;
		}

		static void LeaveScene(GameObject go)
		{
			GameObject.scene.Remove(go);
			foreach (Transform child in go.transform.children)
			{
				LeaveScene(child.gameObject);
			}
		}

		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : Load<GameObject>(path);
		}

		public static T Load<T>(string path) where T : Object, new()
		{
			Object asset;
			if (assets.TryGetValue(path, out asset) && asset is T)
			{
				return (T)asset;
			}
			string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
			if (typeof(T) == typeof(TextAsset) && files.Length > 0)
			{
				return new TextAsset(File.ReadAllText(files[0])) { name = path } as T;
			}
			T blank = new T();
			blank.name = path;
			if (blank is GameObject)
			{
				Register(path, blank);
			}
			return blank;
		}
	}
}
