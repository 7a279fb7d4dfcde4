/*
 * Tapping the faucet toggles the water object and its start or stop sound, tracked by _waterSts.
 * Turning the water on also shows _irustObj, which stays visible after the water is turned off.
 * ClearStain starts eventName and destroys the object when the event is accepted.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickKitchenSinkScript : MonoBehaviour {
	[SerializeField]
	public GameObject tapObj;

	public int rubCnt = 0;

	[SerializeField]
	GameObject _waterObj;

	[SerializeField]
	GameObject _irustObj;

	[SerializeField]
	bool _waterSts;

	[SerializeField]
	public string eventName;
	EventManager em;

	void Start() {
		em = GameObject.Find("Manager").GetComponent<EventManager>();
	}

	/// <summary>
	/// 蛇口タップ
	/// </summary>
	public void OnTapFaucet() {

		if(_waterSts == true) {
			_waterObj.SetActive(false);
			_waterSts = false;
			SoundManager.Instance.PlaySE(define.SoundFaucetStop, 1.0f);
		} else {
			_waterObj.SetActive(true);
			SoundManager.Instance.PlaySE(define.SoundFaucetStart, 1.0f);
			_waterSts = true;
			_irustObj.SetActive(true);
		}

	}

	/// <summary>
	/// 汚れクリア時処理
	/// </summary>
	public void ClearStain() {
		if (em.SetEvent(eventName) == true) {
			em.StartEvent();
			Destroy(this.gameObject);
		}
	}
}
