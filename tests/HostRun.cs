using System;
using System.Diagnostics;
using System.IO;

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
}
