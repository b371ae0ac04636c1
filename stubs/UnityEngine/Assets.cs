// A plain stand-in of the Unity engine: resources, text assets, sounds and UI text. Sound is silent:
// each AudioSource call that a person would hear writes a line naming the object and the clip.
using System;
using System.IO;

namespace UnityEngine {

	public class TextAsset : Object {
		public string text { get; }

		public TextAsset (string text) {
			this.text = text;
		}
	}

	public static class Resources {
		/// <summary>The file of that name, any extension, in the Resources folder beside the program; null when there is none.</summary>
		public static Object Load (string path) {
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources");
			string[] files = Directory.Exists (folder) ? Directory.GetFiles (folder, path + ".*") : Array.Empty<string> ();
			return files.Length == 0 ? null : new TextAsset (File.ReadAllText (files [0])) { name = path };
		}
	}

	/// <summary>A silent clip: only its name and length.</summary>
	public class AudioClip : Object {
		public float length { get; private set; }

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Component {
		private float endTime;
		private float remaining;
		private bool paused;

		/// <summary>Host: the clip that Play starts, looping when loop is set (the scene's background music).</summary>
		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		public bool isPlaying => !paused && Time.time < endTime;

		public void Play () {
			endTime = loop ? float.PositiveInfinity : Time.time + clip.length;
			Say ("plays", clip);
		}

		public void PlayOneShot (AudioClip clip) => PlayOneShot (clip, 1f);

		public void PlayOneShot (AudioClip clip, float volumeScale) {
			if (clip == null) {
				Debug.LogError ("PlayOneShot was called with a null AudioClip.");
				return;
			}
			endTime = Math.Max (endTime, Time.time + clip.length);
			Say ("plays", clip);
		}

		public void Pause () {
			remaining = endTime - Time.time;
			paused = true;
			Say ("pauses", clip);
		}

		public void UnPause () {
			endTime = Time.time + remaining;
			paused = false;
			Say ("resumes", clip);
		}

		private void Say (string what, AudioClip sound) => Console.WriteLine ($"[sound] {gameObject.name} {what} {sound?.name}".TrimEnd ());
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text { get; set; }
	}
}
