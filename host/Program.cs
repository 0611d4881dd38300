/*
 * Reads the data folder and random seed from the arguments, builds the scene and then turns each
 * input line into one command against it. Commands drive the scene through EngineHost: tap sends a
 * touch, press and slide call scene handlers directly, and wait advances the simulated clock.
 * buttons and show print what is reachable and visible. Objects count only when they and every
 * parent are activeSelf, so a hidden window's buttons cannot be pressed. Each command is echoed as
 * "> line" before its output, and the output is flushed after every command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start of the program: does Unity's part. Builds the scene, runs frames on a simulated
/// clock and takes a player's commands from standard input, one a line.
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
		int seed = Environment.TickCount;
		// The bound `i + 1 < args.Length` reads a flag only when a value follows it, so a trailing
		// "--seed" is ignored; "--seed 5" sets seed to 5 and skips the consumed value.
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--seed") seed = int.Parse(args[++i]);
		}
		// The folder is created first, and persistentDataPath gets its full path so it does not
		// change with the working directory.
		Directory.CreateDirectory(data);
		Application.persistentDataPath = Path.GetFullPath(data);
		UnityEngine.Random.InitState(seed);
		Run(Console.In, Console.Out);
		return 0;
	}

	/// <summary>Builds the scene and runs the commands of input until quit or its end.</summary>
	public static void Run(TextReader input, TextWriter output) {
		// The scene is built while EngineHost.Loading is set, and one Step runs before the first
		// command is read.
		EngineHost.Loading = true;
		Scene.Build();
		EngineHost.FinishLoading();
		EngineHost.Step();
		string line;
		while ((line = input.ReadLine()) != null) {
			// A null separator splits on any whitespace; blank lines and lines whose first word
			// starts with # are skipped without an echo.
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) {
				continue;
			}
			output.WriteLine("> " + line.Trim());
			if (words[0] == "quit") {
				break;
			}
			// An exception from one command is printed as "error: message" and the loop goes on to
			// the next line.
			try {
				Command(words, output);
			} catch (Exception e) {
				output.WriteLine("error: " + e.Message);
			}
			output.Flush();
		}
		// Reached both on quit and at the end of input.
		EngineHost.SendApplicationQuit();
		output.Flush();
	}

	static void Command(string[] words, TextWriter output) {
		switch (words[0]) {
		case "tap":
			// Three frames at the screen centre: Began, then Ended, then no touch. ScreenTap
			// clicks only when it sees Began and then Ended.
			Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
			EngineHost.SetTouch(TouchPhase.Began, center);
			EngineHost.Step();
			EngineHost.SetTouch(TouchPhase.Ended, center);
			EngineHost.Step();
			EngineHost.ClearTouch();
			EngineHost.Step();
			break;
		case "press":
			// "press NAME K" picks the K-th interactable button with that name, counting from 0 in
			// scene order; "press NAME 2" with only two matches prints "no button NAME 2".
			int k = words.Length > 2 ? int.Parse(words[2]) : 0;
			List<Button> found = Pressable().Where(b => b.name == words[1]).ToList();
			if (k >= found.Count) {
				output.WriteLine("no button " + words[1] + (words.Length > 2 ? " " + k : ""));
				return;
			}
			Click(found[k]);
			EngineHost.Step();
			break;
		case "slide":
			// The slider's Binding handlers are called once after the value is set, as its
			// persistent listeners would be.
			Slider slider = Active<Slider>().FirstOrDefault(s => s.name == words[1]);
			if (slider == null) {
				output.WriteLine("no slider " + words[1]);
				return;
			}
			slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
			foreach (Binding b in slider.GetComponents<Binding>()) {
				b.Invoke();
			}
			EngineHost.Step();
			break;
		case "wait":
			EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			break;
		case "buttons":
			foreach (var g in Pressable().GroupBy(b => b.name)) {
				output.WriteLine(g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
			}
			break;
		case "show":
			Show(output);
			break;
		default:
			output.WriteLine("unknown command " + words[0]);
			break;
		}
	}

	/// <summary>A click: the scene's persistent handlers, then any listener added in code.</summary>
	static void Click(Button button) {
		// Scene handlers run first, then the listeners added in code.
		foreach (Binding b in button.GetComponents<Binding>()) {
			b.Invoke();
		}
		button.onClick.Invoke();
	}

	static IEnumerable<T> Active<T>() where T : Component {
		foreach (GameObject root in EngineHost.SceneRoots()) {
			foreach (T c in Descend<T>(root)) {
				yield return c;
			}
		}
	}

	static IEnumerable<T> Descend<T>(GameObject go) where T : Component {
		// Only activeSelf is checked, so an inactive object hides its whole subtree; a disabled
		// component is still returned.
		if (!go.activeSelf) {
			yield break;
		}
		foreach (T c in go.GetComponents<T>()) {
			yield return c;
		}
		foreach (Transform child in go.transform) {
			foreach (T c in Descend<T>(child.gameObject)) {
				yield return c;
			}
		}
	}

	static IEnumerable<Button> Pressable() {
		return Active<Button>().Where(b => b.interactable);
	}

	/// <summary>
	/// Joins names from the root down, e.g. "MainCanvas/TitleObject/title".
	/// </summary>
	static string PathOf(GameObject go) {
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) {
			path = t.gameObject.name + "/" + path;
		}
		return path;
	}

	static void Show(TextWriter output) {
		foreach (GameObject root in EngineHost.SceneRoots()) {
			foreach (Graphic g in Descend<Graphic>(root)) {
				Text text = g as Text;
				Image image = g as Image;
				if (text != null && !string.IsNullOrEmpty(text.text)) {
					output.WriteLine(PathOf(g.gameObject) + ": " + text.text.Replace("\n", "\\n"));
				} else if (image != null && image.sprite != null) {
					// A sprite made in code has no name of its own: its texture's file name tells it.
					string name = image.sprite.name != "" || image.sprite.texture == null ? image.sprite.name : image.sprite.texture.name;
					output.WriteLine(PathOf(g.gameObject) + ": [" + name + "]");
				}
			}
		}
		// An AudioSource counts as BGM only if it is looping, playing and has a clip.
		if (SoundManager.instance != null) {
			foreach (AudioSource source in SoundManager.instance.GetComponents<AudioSource>()) {
				if (source.loop && source.isPlaying && source.clip != null) {
					output.WriteLine("BGM: " + source.clip.name + " (volume " + source.volume.ToString(CultureInfo.InvariantCulture) + ")");
				}
			}
		}
	}
}
