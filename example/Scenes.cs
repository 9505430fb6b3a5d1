// The host's stand-in for the scene files: for a build index, it makes the objects that scene would hold. Art is a blank placeholder.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Make(int index)
	{
		switch (index)
		{
			case 0: MainMenuScene(); break;
			case 20: ReportScene(); break;
			case 16: break;
			case 17: DelayedLoadScene(false); break;
			case 24: DelayedLoadScene(true); break;
			default: GameplayScene(index); break;
		}
	}

	// ---- Menu and report scenes (0, 20, 16, 17, 24) ----

	static void MainMenuScene()
	{
	}

	static void ReportScene()
	{
	}

	static void DelayedLoadScene(bool loadLastLevel)
	{
	}

	// ---- Gameplay scenes: the player rig and the level ----

	static void GameplayScene(int index)
	{
	}

	// ---- The world's objects in the level: items, doors, drawers, quests, letters ----

	// ---- Closet, tablet, triggers, radio, pages mode and cutscenes ----

	// ---- Helpers shared by every scene ----

	public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent);
		if (tag != null)
			go.tag = tag;
		go.SetActive(active);
		return go;
	}

	public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>A UI object: its RectTransform gives its screen rectangle, centred at (x, y) from the lower left.</summary>
	public static GameObject UiObj(string name, Transform parent, bool active = true, float x = 0, float y = 0, float width = 0, float height = 0)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null)
			go.transform.SetParent(parent);
		RectTransform rect = (RectTransform)go.transform;
		rect.anchoredPosition = new Vector2(x, y);
		rect.sizeDelta = new Vector2(width, height);
		go.SetActive(active);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "", bool active = true)
	{
		Text t = UiObj(name, parent, active).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Picture(string name, Transform parent, bool active = true, float x = 0, float y = 0, float width = 0, float height = 0)
	{
		return UiObj(name, parent, active, x, y, width, height).AddComponent<Image>();
	}

	public static Button MakeButton(string name, Transform parent, bool active = true, float x = 0, float y = 0, float width = 0, float height = 0)
	{
		GameObject go = UiObj(name, parent, active, x, y, width, height);
		Button b = go.AddComponent<Button>();
		b.image = go.AddComponent<Image>();
		return b;
	}

	public static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }
	public static Sprite Art(string name) { return new Sprite { name = name }; }
	public static Material Mat(string name) { return new Material { name = name }; }
}
