/*
 * Keeps one lazily made object alive across scene loads. LoadLevelWithString stores a string in it
 * before loading, so scripts in the next scene can read StringParam. The first getInstance call
 * creates the object and marks it DontDestroyOnLoad, and later calls return that same instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// シーンを跨いで生き残るオブジェクト。シーン遷移とその引数を受け渡す
/// </summary>
public class GlobalObject : MonoBehaviour
{
	private static GlobalObject instance = null;

	/// <summary>
	/// 遷移先のシーンへの引数
	/// </summary>
	public string StringParam = string.Empty;

	/// <summary>
	/// インタースティシャルの表示カウント。最初の1回で表示する
	/// </summary>
	public int pDispCount = 1;

	public static GlobalObject getInstance()
	{
		if (instance == null) {
			GameObject obj = new GameObject("GlobalObject");
			instance = obj.AddComponent<GlobalObject>();
			DontDestroyOnLoad(obj);
		}
		return instance;
	}

	/// <summary>
	/// 引数を格納してシーンを読み込む
	/// </summary>
	public static void LoadLevelWithString(string sceneName, string param)
	{
		getInstance().StringParam = param;
		SceneManager.LoadScene(sceneName);
	}
}
