// A plain stand-in of the Unity engine: time, input, screen, log and scene loading, with the few
// members a host needs to run frames (Application.RunFrame, Input's setters, SceneManager.RegisterScene).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public enum KeyCode {
		F12,
		Escape,
	}

	public static class Time {
		public static float time { get; private set; }

		internal static void Advance (float deltaTime) => time += deltaTime;
	}

	public static class Random {
		private static readonly System.Random random = new System.Random ();

		/// <summary>max is excluded.</summary>
		public static int Range (int min, int max) => random.Next (min, max);

		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}

	public static class Screen {
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Input {
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();

		/// <summary>Set by the host; starts at the centre of the screen.</summary>
		public static Vector3 mousePosition { get; set; } = new Vector3 (Screen.width / 2, Screen.height / 2, 0);

		public static bool GetKeyDown (KeyCode key) => keysDown.Contains (key);

		/// <summary>Host: the key counts as pressed during the next frame.</summary>
		public static void PressKey (KeyCode key) => keysDown.Add (key);

		internal static void EndFrame () => keysDown.Clear ();
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
		public static void LogWarning (object message) => Console.WriteLine ("Warning: " + message);
		public static void LogError (object message) => Console.WriteLine ("Error: " + message);
	}

	public static class Application {
		/// <summary>Read by the host: false once the game has called Quit.</summary>
		public static bool isPlaying { get; private set; } = true;

		public static void Quit () => isPlaying = false;

		/// <summary>
		/// Host: one frame. Time advances, Start runs once on each script of the active objects before
		/// its first Update, then Update on each; objects that scripts add this frame start on the next.
		/// </summary>
		public static void RunFrame (float deltaTime) {
			Time.Advance (deltaTime);
			SceneManager.inFrame = true;
			GameObject[] objects = SceneManager.loaded.ToArray ();
			foreach (GameObject gameObject in objects) {
				foreach (MonoBehaviour script in gameObject.Scripts ()) {
					if (gameObject.activeSelf && !script.started) {
						script.started = true;
						script.Call ("Start");
					}
				}
			}
			foreach (GameObject gameObject in objects) {
				foreach (MonoBehaviour script in gameObject.Scripts ()) {
					if (gameObject.activeSelf && script.started) {
						script.Call ("Update");
					}
				}
			}
			Input.EndFrame ();
			SceneManager.inFrame = false;
			SceneManager.LoadPending ();
		}
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name { get; internal set; }

		public GameObject[] GetRootGameObjects () => SceneManager.loaded.ToArray ();
	}

	public static class SceneManager {
		internal static readonly List<GameObject> loaded = new List<GameObject> ();
		internal static bool inFrame;
		private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		private static string active;
		private static string pending;

		/// <summary>Host: the code that lays out the scene of that name, as a scene file would.</summary>
		public static void RegisterScene (string name, Action build) => builders [name] = build;

		/// <summary>Takes effect at the end of the frame; from the host, between frames, at once.</summary>
		public static void LoadScene (string name) {
			pending = name;
			if (!inFrame) {
				LoadPending ();
			}
		}

		public static Scene GetActiveScene () => new Scene { name = active };

		internal static void LoadPending () {
			if (pending == null) {
				return;
			}
			active = pending;
			pending = null;
			loaded.Clear ();
			builders [active] ();
		}
	}
}
