// Stands in for Unity's small services: time, input, application, settings, prefs, JSON, logging and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Unlike Unity, where these values are read-only and the engine advances them, here
		/// deltaTime and the others are plain public fields that any code can set.
		/// </summary>
		public static float deltaTime;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static double timeAsDouble;
		public static int frameCount;
		public static float time { get { return (float)timeAsDouble; } internal set { timeAsDouble = value; } }

		internal static void Reset()
		{
			deltaTime = 0;
			timeScale = 1;
			timeAsDouble = 0;
			frameCount = 0;
		}
	}

	/// <summary>
	/// Only six keys exist here, numbered from 0, whereas Unity's KeyCode names every key with its
	/// own values (Space is 32 there), so casting numbers to and from KeyCode gives different keys
	/// here.
	/// </summary>
	public enum KeyCode { None, E, P, Space, LeftShift, Tab }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly HashSet<int> buttonsHeld = new HashSet<int>(), buttonsDown = new HashSet<int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return buttonsHeld.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
		/// <summary>
		/// An axis never set gives 0 in this stub, unlike Unity, which throws an ArgumentException
		/// for an axis not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axis) { return axes.TryGetValue(axis, out float v) ? v : 0; }

		/// <summary>Host: the touches of the coming frames.</summary>
		public static void SetTouches(params Touch[] list)
		{
			touches.Clear();
			touches.AddRange(list);
		}

		/// <summary>Host: a key goes down (held from now, down for the coming frame) or up.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key))
				down.Add(key);
			else if (!pressed)
				held.Remove(key);
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && buttonsHeld.Add(button))
				buttonsDown.Add(button);
			else if (!pressed)
				buttonsHeld.Remove(button);
		}

		public static void SetAxis(string axis, float value) { axes[axis] = value; }

		internal static void EndFrame()
		{
			down.Clear();
			buttonsDown.Clear();
		}

		internal static void Reset()
		{
			touches.Clear();
			held.Clear();
			down.Clear();
			buttonsHeld.Clear();
			buttonsDown.Clear();
			axes.Clear();
		}
	}

	public static class Application
	{
		/// <summary>
		/// The data folder defaults to the working directory here, unlike Unity's per-platform
		/// folder.
		/// </summary>
		public static string persistentDataPath = ".";
		/// <summary>
		/// Fixed at false here, while Unity returns true when running inside its editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is a settable field fixed at 1920 by 1080 here; in Unity it is read-only
		/// and follows the real window.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public static class Debug
	{
		/// <summary>Every line logged, for a run to read back.</summary>
		public static readonly List<string> lines = new List<string>();

		public static void Log(object message)
		{
			lines.Add(message?.ToString());
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			lines.Add(message?.ToString());
			Console.Error.WriteLine(message);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int eq = line.IndexOf('=');
							if (eq > 0)
								values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
				}
				return values;
			}
		}

		/// <summary>
		/// Unlike Unity, which returns the default for a key stored as another type, GetInt here
		/// parses the stored text, so a float key makes it throw.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value)); }

		/// <summary>Forgets what was read, so the next use reads the data folder again.</summary>
		internal static void Reset() { values = null; }
	}

	public static class JsonUtility
	{
		class NullAsEmpty : JsonConverter<string>
		{
			public override bool HandleNull { get { return true; } }
			public override string Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) { return reader.GetString(); }
			public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options) { writer.WriteStringValue(value ?? ""); }
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new NullAsEmpty() } };

		/// <summary>
		/// Unlike Unity, which gives an empty string for a null object, this throws.
		/// System.Text.Json also writes public properties and skips private fields marked
		/// SerializeField, both the reverse of Unity.
		/// </summary>
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// Only marks the class here: AddComponent does not add the named component as Unity does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
