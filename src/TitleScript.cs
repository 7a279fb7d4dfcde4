using UnityEngine;

/// <summary>
/// タイトル画面のUI
/// </summary>
public class TitleScript : MonoBehaviour
{
	/// <summary>
	/// タイトルを閉じて、止めていたタッチとUIを戻す
	/// </summary>
	public void OnGameStart()
	{
		GameData.Instance.CanTouchFlg = true;
		GameData.Instance.CanPushUIFlg = true;
		Destroy(gameObject);
	}
}
