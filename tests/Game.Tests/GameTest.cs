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
	}

	public void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
