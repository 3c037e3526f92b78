// Base of the tests: each test gets a new GAME_DATA_DIR and a reset engine; tests run one at a time (the game keeps
// its state in statics).
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string dataDir;

	protected GameTest()
	{
		dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Engine.Reset();
		// The outside services too: nobody signed in, nothing kept, the engine's default social platform.
		FB.Reset();
		GooglePlayGames.PlayGamesPlatform.Instance.Reset();
		GameCircleSocial.Instance.Reset();
		Social.Active = null;
	}

	// A test fails when the game's own code threw in a message, coroutine or invoke on the way.
	public void Dispose()
	{
		var errors = string.Join("\n", Engine.Errors);
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
		Assert.True(errors.Length == 0, errors);
	}
}
