// The host's part of the game: what Unity and the player's hands do. It starts the game, runs the frames and hands on taps, presses and swipes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	const int FramesPerSecond = 60;
	const int JoystickFinger = 1, LookFinger = 2, TapFinger = 3;

	/// <summary>Starts the game from scratch with its data in the given folder: scene 0, the main menu, and then the given scene if another.</summary>
	public static void Start(string dataFolder, int scene = 0)
	{
		Engine.Reset();
		Directory.CreateDirectory(dataFolder);
		Application.persistentDataPath = Path.GetFullPath(dataFolder);
		Engine.sceneContent = Scenes.Make;
		Engine.LoadScene(0);
		if (scene == 0)
			return;
		Frame();
		Engine.LoadScene(scene);
	}

	public static void Wait(float seconds) { Engine.Run(seconds, FramesPerSecond); }

	static void Frame() { Engine.Frame(1f / FramesPerSecond); }

	/// <summary>The active object of that name, as a scene's button would reach it.</summary>
	public static GameObject Find(string objectName)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == objectName);
	}

	/// <summary>What a UI button, slider or toggle does: calls the public method on a component of the named active object.</summary>
	public static void Press(string objectName, string method, string argument = null)
	{
		GameObject go = Find(objectName) ?? throw new ArgumentException("No active object named " + objectName);
		foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo mi = m.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1));
			if (mi == null)
				continue;
			object[] args = argument == null ? new object[0] : new[] { Convert.ChangeType(argument, mi.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
			mi.Invoke(m, args);
			return;
		}
		throw new ArgumentException("No method " + method + " on " + objectName);
	}

	/// <summary>The screen of the game: the scene's build index and every active, non-empty text.</summary>
	public static string Show()
	{
		var lines = new System.Collections.Generic.List<string> { "scene " + SceneManager.GetActiveScene().buildIndex };
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (t.enabled && !string.IsNullOrEmpty(t.text))
				lines.Add(t.gameObject.name + ": " + t.text);
		return string.Join(Environment.NewLine, lines);
	}
}
