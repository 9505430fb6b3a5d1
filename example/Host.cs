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
		foreach (Component m in go.GetComponents<Component>())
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

	/// <summary>The screen of the game: the scene's build index, the player's place and sanity, and every active, non-empty text.</summary>
	public static string Show()
	{
		var lines = new System.Collections.Generic.List<string> { "scene " + SceneManager.GetActiveScene().buildIndex };
		if (PlayerController.main)
		{
			Vector3 p = PlayerController.main.transform.position;
			lines.Add(string.Format(CultureInfo.InvariantCulture, "player at {0:0.0} {1:0.0} {2:0.0}, sanity {3:0}", p.x, p.y, p.z, PlayerController.main.playerVitalsComponent.currentSanity));
		}
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (t.enabled && !string.IsNullOrEmpty(t.text))
				lines.Add(t.gameObject.name + ": " + t.text);
		return string.Join(Environment.NewLine, lines);
	}

	/// <summary>A finger touches the screen where the player's camera sees the named object, and lifts a frame later.</summary>
	public static void Tap(string objectName)
	{
		GameObject go = Find(objectName) ?? throw new ArgumentException("No active object named " + objectName);
		if (!PlayerController.main)
			throw new ArgumentException("No player to tap with");
		Collider body = go.GetComponent<Collider>();
		Vector3 target = body != null ? (body.bounds.min + body.bounds.max) / 2 : go.transform.position;
		Vector3 view = PlayerController.main.cameraTransform.GetComponent<Camera>().WorldToViewportPoint(target);
		if (view.z <= 0 || view.x < 0 || view.x > 1 || view.y < 0 || view.y > 1)
			throw new ArgumentException(objectName + " is not in view");
		Vector2 point = new Vector2(view.x * Screen.width, view.y * Screen.height);
		Input.SetTouches(new Touch { fingerId = TapFinger, position = point, phase = TouchPhase.Began });
		Frame();
		Input.SetTouches(new Touch { fingerId = TapFinger, position = point, phase = TouchPhase.Ended });
		Frame();
		Input.SetTouches();
	}

	/// <summary>A finger on the joystick (left half of the screen) pushed by x and y of its radius for that long, then lifted.</summary>
	public static void Walk(float x, float y, float seconds)
	{
		LeftJoystick joystick = PlayerMove.main ? PlayerMove.main.joystick : null;
		Vector2 start = new Vector2(Screen.width / 6f, Screen.height / 4f);
		Vector2 pushed = start + new Vector2(x, y) * (joystick ? joystick.radius : 100f);
		Input.SetTouches(new Touch { fingerId = JoystickFinger, position = start, phase = TouchPhase.Began });
		Frame();
		int frames = (int)Math.Round(seconds * FramesPerSecond);
		for (int i = 0; i < frames; i++)
		{
			Input.SetTouches(new Touch { fingerId = JoystickFinger, position = pushed, phase = i == 0 ? TouchPhase.Moved : TouchPhase.Stationary });
			Frame();
		}
		Input.SetTouches(new Touch { fingerId = JoystickFinger, position = pushed, phase = TouchPhase.Ended });
		Frame();
		Input.SetTouches();
	}

	/// <summary>A finger on the right half of the screen dragged dx, dy pixels over a few frames, then lifted.</summary>
	public static void Swipe(float dx, float dy)
	{
		const int steps = 5;
		Vector2 start = new Vector2(Screen.width * 0.75f, Screen.height / 2f);
		Input.SetTouches(new Touch { fingerId = LookFinger, position = start, phase = TouchPhase.Began });
		Frame();
		for (int i = 1; i <= steps; i++)
		{
			Input.SetTouches(new Touch { fingerId = LookFinger, position = start + new Vector2(dx, dy) * i / steps, phase = TouchPhase.Moved });
			Frame();
		}
		Input.SetTouches(new Touch { fingerId = LookFinger, position = start + new Vector2(dx, dy), phase = TouchPhase.Ended });
		Frame();
		Input.SetTouches();
	}
}
