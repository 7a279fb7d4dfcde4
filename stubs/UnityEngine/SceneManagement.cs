// Stand-in of UnityEngine.SceneManagement: scenes are only names; the host builds each scene's objects
// when sceneLoaded is raised.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		internal static string activeName = "";
		public static event System.Action<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() { return new Scene { name = activeName }; }
		/// <summary>Loads at the end of the frame: the objects not kept by DontDestroyOnLoad go, then sceneLoaded.</summary>
		public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
		internal static void RaiseLoaded(string name) { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
	}
}
