// Stand-in for UnityEngine's device and player services: Application (an Android device),
// Screen (1080x1920), Input (touches the host injects), Handheld (no-op activity indicator),
// Debug (to standard error) and Time (the simulated clock).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		// Set by the host (--data) before anything reads it.
		public static string persistentDataPath { get; set; } = "";
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Screen {
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Input {
		public static int touchCount { get { return EngineHost.touching ? 1 : 0; } }

		// Throws without a touch, as Unity does.
		public static Touch GetTouch(int index) {
			if (index < 0 || index >= touchCount) { throw new ArgumentException("Index out of bounds."); }
			return EngineHost.touch;
		}

		// No mouse on the device.
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
	}

	public static class Handheld {
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	public static class Time {
		public static float time { get { return (float)EngineHost.clock; } }
		public static float deltaTime { get { return EngineHost.FrameLength; } }
	}

	public static class Debug {
		static readonly HashSet<string> reported = new HashSet<string>();

		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

		// Exceptions thrown in lifecycle calls and coroutines land here; each distinct one is
		// printed once (an Update may throw the same way every frame), without the reflection frames
		// of the engine's own call.
		public static void LogException(Exception e) {
			var lines = new List<string>(e.ToString().Split('\n'));
			lines.RemoveAll(l => l.Contains(" System.Reflection.") || l.Contains(" InvokeStub_"));
			string text = string.Join("\n", lines);
			if (reported.Add(text)) { Console.Error.WriteLine("Exception: " + text); }
		}
	}
}
