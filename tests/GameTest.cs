using System;
using System.IO;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;

/// <summary>Each test plays a fresh game with its own data folder, as the host starts it.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected static PlayerController Player { get { return PlayerController.main; } }

	/// <summary>Puts the player at a spot of the room facing yaw, as the game's own teleports do.</summary>
	protected static void Place(float x, float z, float yaw = 0)
	{
		Player.GetComponent<CharacterController>().enabled = false;
		Player.transform.position = new Vector3(x, 1, z);
		Player.transform.eulerAngles = new Vector3(0, yaw, 0);
		Player.playerLookComponent.SetRotation(new Vector3(0, yaw, 0));
		Player.GetComponent<CharacterController>().enabled = true;
	}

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
