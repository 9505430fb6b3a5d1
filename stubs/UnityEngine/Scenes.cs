// Stands in for Unity's scene manager: build indices, loads at the end of the frame and the sceneLoaded event.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene active;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }

		internal static void SetActive(int index) { active = new Scene { buildIndex = index }; }
		internal static void RaiseLoaded(int index) { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
		internal static void Reset() { sceneLoaded = null; active = new Scene(); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
