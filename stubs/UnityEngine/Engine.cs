// Stand-in for the Unity engine's player loop and its static services (Time, Input, PlayerPrefs,
// Application, SceneManager, Debug). Engine is the engine's own work, for the host: it runs frames
// and builds the scenes that the host registered. What the engine would print goes to standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Every object of the loaded scene, in the order they were made.</summary>
		public static readonly List<GameObject> Objects = new List<GameObject>();
		/// <summary>The host's builder of each scene, by name.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Called after a scene is built.</summary>
		public static Action Loaded;
		public static string Scene { get; private set; }
		public static bool Quit;
		internal static KeyCode? pressed;
		static double scaledTime;
		static string pending;

		internal static void Print(string line) => Console.WriteLine(line);
		internal static void Load(string scene) => pending = scene;

		/// <summary>
		/// One frame of the given length: Awake for objects first active, Start before a behaviour's
		/// first Update, Update on every enabled behaviour of an active object, then the coroutines,
		/// which wait in scaled time. A scene asked for is built at the end of the frame.
		/// </summary>
		public static void Frame(float seconds, KeyCode? key = null)
		{
			pressed = key;
			Time.deltaTime = seconds * Time.timeScale;
			scaledTime += Time.deltaTime;
			List<MonoBehaviour> waking;
			while ((waking = Behaviours(b => !b.awoken)).Count > 0)
				foreach (var b in waking)
					if (b.gameObject.activeInHierarchy && !b.awoken)
					{
						b.awoken = true;
						Send(b, "Awake");
					}
			foreach (var b in Behaviours(b => b.enabled && !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (var b in Behaviours(b => b.started))
				if (b.enabled && b.gameObject.activeInHierarchy)
					Send(b, "Update");
			foreach (var b in Objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
				foreach (var coroutine in b.coroutines.ToList())
					if (b.coroutines.Contains(coroutine) && !Step(coroutine))
						b.coroutines.Remove(coroutine);
			pressed = null;
			if (pending != null)
			{
				Objects.Clear();
				Scene = pending;
				pending = null;
				Scenes[Scene]();
				Loaded?.Invoke();
			}
		}

		static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which) =>
			Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(which).ToList();

		static void Send(MonoBehaviour behaviour, string message)
		{
			try
			{
				behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Print(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}

		/// <summary>Resumes a coroutine whose wait is over; false once it has ended or failed.</summary>
		internal static bool Step(Coroutine coroutine)
		{
			if (scaledTime + 1e-5 < coroutine.resumeAt)
				return true;
			try
			{
				if (!coroutine.routine.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Print(e.GetType().Name + ": " + e.Message);
				return false;
			}
			coroutine.resumeAt = scaledTime + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
			return true;
		}
	}

	public enum KeyCode { Escape, T }

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.pressed == key;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key) => values.TryGetValue(key, out var value) ? value : 0;
		public static void SetInt(string key, int value) => values[key] = value;
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Engine.Load(name);
		public static void OpenURL(string url) => Engine.Print("open " + url);

		public static void Quit()
		{
			Engine.Print("quit");
			Engine.Quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message?.ToString());
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.Load(sceneName);
	}
}
