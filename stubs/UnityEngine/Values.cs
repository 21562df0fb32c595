// Stand-in of the Unity engine, not the engine itself: its value types and static helpers, with only
// the members that the project calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(sqrMagnitude);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) =>
			new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(float d, Vector3 a) => new Vector3(d * a.x, d * a.y, d * a.z);
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// NextDouble is always below 1, so this stub never returns maxInclusive, unlike Unity's
		/// float Range, which can return it.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) =>
			minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
	}

	public static class Debug
	{
		/// <summary>
		/// The message goes to standard error, where the tests capture it; Unity writes it to its
		/// own log instead.
		/// </summary>
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class Physics
	{
		public static int solverIterationCount = 6;
	}

	// The host sets an axis as a keyboard or pad would.
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
	}

	// The saved values live in PlayerPrefs.txt in the working directory, one key=value a line.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> saved;

		static Dictionary<string, string> Saved
		{
			get
			{
				if (saved != null) return saved;
				saved = new Dictionary<string, string>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] pair = line.Split('=', 2);
						if (pair.Length == 2) saved[pair[0].Trim()] = pair[1].Trim();
					}
				return saved;
			}
		}

		public static int GetInt(string key, int defaultValue) =>
			Saved.TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) ? number : defaultValue;

		public static float GetFloat(string key, float defaultValue) =>
			Saved.TryGetValue(key, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : defaultValue;

		public static void SetInt(string key, int value) => Saved[key] = value.ToString(CultureInfo.InvariantCulture);

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Saved) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(file, lines);
		}

		public static void DeleteAll() => saved = new Dictionary<string, string>();
	}
}
