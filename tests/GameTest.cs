using System;
using System.IO;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;

/// <summary>Each test plays a fresh game with its own data folder, as the host starts it.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected void Start(int scene = 0)
	{
		PlayGamesPlatform.signInSucceeds = false;
		// The same random draws every run, so a run that passes once passes always.
		UnityEngine.Random.InitState(1);
		Host.Start(dataFolder, scene);
	}

	public void Dispose()
	{
		Engine.Reset();
		// A fresh start of the app: no script's static reference outlives its run.
		foreach (Type type in typeof(PlayerController).Assembly.GetTypes())
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) && !field.IsInitOnly)
					field.SetValue(null, null);
		PlayGamesPlatform.signInSucceeds = false;
		if (Directory.Exists(dataFolder))
			Directory.Delete(dataFolder, true);
	}
}
