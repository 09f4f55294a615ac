using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game as play/ does, on a data folder of its own, and runs typed commands.</summary>
public class GameSession
{
	readonly StringWriter output = new StringWriter();
	public readonly string DataDir;
	public Host Host { get; private set; }

	public GameSession(string dataDir = null, bool online = false)
	{
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		Environment.SetEnvironmentVariable("GAME_ONLINE", online ? "1" : null);
		Host = Host.Boot(output);
	}

	/// <summary>Runs the commands and returns what the game printed meanwhile.</summary>
	public string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string c in commands) Host.Run(c);
		return output.ToString().Substring(start);
	}

	public string Show() { return Run("show"); }

	/// <summary>The game started again on the same data folder.</summary>
	public GameSession Restart() { return new GameSession(DataDir); }
}
