// Stand-in for the Unity engine's platform services: Time, Input (touches set by the start),
// Screen (a 1080 x 1920 portrait phone unless set), Application (an iPhone; OpenURL prints the
// address), Debug.Log (into PlayerLoop.log, which the start prints) and PlayerPrefs (ints kept in a
// plain text file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime => 1f / 60f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
	}

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
	}

	public enum RuntimePlatform { IPhonePlayer, Android }

	public static class Application {
		public static RuntimePlatform platform => RuntimePlatform.IPhonePlayer;

		public static void OpenURL(string url) {
			Debug.Log("[browser] opens " + url);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			PlayerLoop.log.Add(message?.ToString());
		}
	}

	public static class PlayerPrefs {
		static string file;
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		// Where the ints are kept; reads that file again.
		public static string path {
			get => file;
			set {
				file = value;
				ints.Clear();
				if (File.Exists(file)) {
					foreach (var line in File.ReadAllLines(file).Select(l => l.Split('=')).Where(p => p.Length == 2)) {
						ints[line[0]] = int.Parse(line[1]);
					}
				}
			}
		}

		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value) {
			ints[key] = value;
			File.WriteAllLines(file, ints.Select(p => p.Key + "=" + p.Value));
		}
	}
}
