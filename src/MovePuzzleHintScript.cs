/*
 * Confirm popup for spending magatama to skip the moving puzzle. No just closes it. Yes charges
 * five, restores the main camera and item icons, starts the clear event and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovePuzzleHintScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// ヒント開放警告No
	/// </summary>
	public void OnMagatamaNo()
	{
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// ヒント開放警告Yes
	/// </summary>
	public void OnMagatamaYes()
    {
		GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendMagatamaEvent("31");
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);

		// マグタマ減らす
		GameData.Instance.ReduceMagatama(5);
        // ストーリー会話イベント
        GameObject.Find("Manager").GetComponent<EventManager>().SetMainCamera(true);

        // The item icons are restored here because the puzzle's Start hides them.
        GameObject.Find("UICanvas").GetComponent<UIManager>().SetUseItemIcon();
        // パネルイベント
        if (GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_MAGATAMA_CLEAR_MOVE_PUZZLE")) {
            // StartEvent runs only when SetEvent accepts the event key.
            GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
        }


        // 警告ポップ削除
        Destroy(this.gameObject);
    }
}
