// Plain stand-in for the Unity engine (not rebuilt): value types, logging, time, application,
// audio, resources and the Android host. The Android host is not here: the activity stand-in only
// logs each call and never answers (no sign-in result, no purchase). Resources.Load gives a blank
// placeholder of the asked name; no art or sound exists. AudioSource keeps its state; no sound plays.
using System;
using System.IO;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
		public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Application.Write(message, LogType.Log); }
		public static void LogWarning(object message) { Application.Write(message, LogType.Warning); }
		public static void LogError(object message) { Application.Write(message, LogType.Error); }
		public static void LogException(Exception exception) { Application.Write(exception, LogType.Exception); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>min inclusive, max exclusive; min when the range is empty.</summary>
		public static int Range(int min, int max) { lock (random) return max <= min ? min : random.Next(min, max); }

		public static float Range(float min, float max) { lock (random) return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		/// <summary>The fixed step of one frame: about 33 frames a second.</summary>
		public static float deltaTime { get { return 1f / 33f; } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		/// <summary>When false, log lines are not printed (they still reach logMessageReceived).</summary>
		public static bool logToConsole = true;

		/// <summary>A folder that the start names (default: data/ under the working directory).</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		public static void Quit() { Debug.Log("Application.Quit"); Engine.quitRequested = true; }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

		internal static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			if (logToConsole) Console.Error.WriteLine("[" + type + "] " + text);
			LogCallback callback = logMessageReceived;
			if (callback != null) callback(text, string.Empty, type);
		}
	}

	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		/// <summary>Any static object asked for is an activity stand-in of that name.</summary>
		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(T);
		}

		/// <summary>Only logs the call: the Android host is not here and never answers.</summary>
		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("Android host stand-in: " + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			Debug.Log("AudioSource plays " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : "") + (mute ? " (muted)" : ""));
		}

		public void Stop() { isPlaying = false; }

		public void PlayOneShot(AudioClip oneShot)
		{
			Debug.Log("AudioSource plays once " + oneShot.name + (mute ? " (muted)" : ""));
		}
	}

	public static class Resources
	{
		/// <summary>A blank placeholder asset named after the path's last part.</summary>
		public static T Load<T>(string path) where T : Object, new()
		{
			return new T { name = Path.GetFileName(path) };
		}
	}
}
