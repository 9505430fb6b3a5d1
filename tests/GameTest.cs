using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;

/// <summary>Each test plays a fresh game with its own data folder, as the host starts it.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected void Start(int scene = 0)
	{
		PlayGamesPlatform.signInSucceeds = false;
		Host.Start(dataFolder, scene);
	}

	public void Dispose()
	{
		Engine.Reset();
		PlayGamesPlatform.signInSucceeds = false;
		if (Directory.Exists(dataFolder))
			Directory.Delete(dataFolder, true);
	}
}
