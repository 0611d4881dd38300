using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// Runs the host as its own process, as a player starts it, with its own data folder and seed,
/// types the commands and returns what it printed.
/// </summary>
public static class HostRun {
	public static string NewDataDir() {
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string dataDir, int seed, params string[] commands) {
		string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
		var info = new ProcessStartInfo("dotnet", "\"" + host + "\" --data \"" + dataDir + "\" --seed " + seed) {
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		using (Process p = Process.Start(info)) {
			var error = p.StandardError.ReadToEndAsync();
			var output = p.StandardOutput.ReadToEndAsync();
			foreach (string command in commands) {
				p.StandardInput.WriteLine(command);
			}
			p.StandardInput.Close();
			if (!p.WaitForExit(120000)) {
				p.Kill();
				throw new TimeoutException("host did not end");
			}
			return output.Result;
		}
	}

	/// <summary>
	/// Runs the host inside this process, in a load context of its own, so the game's static
	/// state starts clean and a test can make its own call on a stand-in first (setup gets the
	/// game's assembly).
	/// </summary>
	public static string RunIsolated(string dataDir, int seed, Action<Assembly> setup, params string[] commands) {
		var context = new HostContext();
		Assembly game = context.LoadFromAssemblyName(new AssemblyName("Game"));
		Assembly host = context.LoadFromAssemblyName(new AssemblyName("Host"));
		game.GetType("UnityEngine.Application").GetProperty("persistentDataPath").SetValue(null, dataDir);
		game.GetType("UnityEngine.Random").GetMethod("InitState").Invoke(null, new object[] { seed });
		setup(game);
		var output = new StringWriter();
		var input = new AdsSwitch(string.Join("\n", commands), game.GetType("UnityEngine.Advertisements.Advertisement").GetField("TestNoAds"));
		host.GetType("Program").GetMethod("Run").Invoke(null, new object[] { input, output });
		context.Unload();
		return output.ToString();
	}

	/// <summary>The test's own switch of the ads stand-in: no ad to show.</summary>
	public static void NoAds(Assembly game) {
		game.GetType("UnityEngine.Advertisements.Advertisement").GetField("TestNoAds").SetValue(null, true);
	}

	/// <summary>
	/// The commands, where a line "#ads off" or "#ads on" (a comment to the host) is the test's own
	/// switch of the ads stand-in at that point of the run.
	/// </summary>
	class AdsSwitch : StringReader {
		readonly FieldInfo noAds;

		public AdsSwitch(string commands, FieldInfo noAds) : base(commands) { this.noAds = noAds; }

		public override string ReadLine() {
			string line = base.ReadLine();
			if (line == "#ads off" || line == "#ads on") {
				noAds.SetValue(null, line == "#ads off");
			}
			return line;
		}
	}

	class HostContext : AssemblyLoadContext {
		public HostContext() : base(true) { }

		protected override Assembly Load(AssemblyName name) {
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name == "Game" || name.Name == "Host" ? LoadFromAssemblyPath(path) : null;
		}
	}
}
