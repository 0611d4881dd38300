/*
 * Starts a fresh title screen in the host and checks its menu. After cuts the host's output into
 * per-command chunks.
 */
using System.IO;
using System.Linq;
using Xunit;

public class TitleTests {
	/// <summary>What the n-th command named cmd printed (up to the next command).</summary>
	public static string After(string output, string cmd, int n = 0) {
		// The host prints each command after a '> ' prompt, so every chunk starts with the command
		// text, followed by what it printed. The prefix match also hits longer commands that begin
		// with cmd, and ElementAt throws when fewer than n + 1 chunks match.
		string[] parts = output.Split("> ");
		return parts.Where(p => p.StartsWith(cmd)).ElementAt(n).Substring(cmd.Length);
	}

	[Fact]
	public void FirstTapShowsTheMenuWhoseEmptyEntriesDoNothing() {
		string dir = HostRun.NewDataDir();
		string output = HostRun.Run(dir, 1, "show", "press TitleObject.OnTapTouchCatcher", "wait 1", "show", "buttons",
			"press TitleObject.ExecContinue", "press TitleObject.ShowLoadDataWindow", "wait 1", "show", "buttons",
			"press TitleObject.ShowPrivacyPolicy");
		Assert.Contains("TitleObject/title: [title]", After(output, "show"));
		Assert.DoesNotContain("[title]", After(output, "show", 1));
		Assert.Contains("TitleObject/newGame: [newGame]", After(output, "show", 1));
		string[] menu = { "TitleObject.ExecContinue", "TitleObject.ShowLoadDataWindow", "TitleObject.ShowPrivacyPolicy", "TitleObject.preExecNewGame" };
		Assert.Equal(menu, After(output, "buttons").Split('\n', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries).OrderBy(b => b, System.StringComparer.Ordinal));
		// No save: Continue and Load leave the title as it was.
		Assert.Equal(After(output, "show", 1), After(output, "show", 2));
		Assert.Equal(After(output, "buttons"), After(output, "buttons", 1));
		Assert.Contains("OpenURL: https://games-blog.example/entry/2019/02/16/091455", output);
		Assert.True(File.Exists(Path.Combine(dir, "gen.dat")));
		Assert.False(File.Exists(Path.Combine(dir, "data0.dat")));
	}
}
