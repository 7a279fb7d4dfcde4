/*
 * Runs a clock-dial lock. Each OnTap advances one dial through the values 1–12 with wraparound and
 * rotates its "DIAL_n" child to match. After each turn, inputOrder is compared with correctList.
 * On a match, _dummy is shown and, one second later, eventName starts and the object is destroyed.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GimmickNightTableClockScript : MonoBehaviour {
	[SerializeField]
	GameObject _dummy;

	[SerializeField]
	public string eventName;
	EventManager em;

	[SerializeField]
	public List<int> correctList = new List<int>();
	[SerializeField]
	public List<int> inputOrder = new List<int>();

	/// <summary>
	/// 開始時処理
	/// </summary>
	void Start() {
		em = GameObject.Find("Manager").GetComponent<EventManager>();

	}

	/// <summary>
	/// 正解判定
	/// true:正解 false:不正解
	/// </summary>
	private bool JudgeCurrect() {
		bool ret = false;

		// 入力順を比較
		int s = 0;
		int cnt = 0;
		foreach(var key in inputOrder) {
			if(key == correctList[s]) {
				cnt++;
			}
			s++;
		}

		if(inputOrder.Count == cnt) {
			ret = true;
		} else {
			ret = false;
		}
		return ret;
	}

	/// <summary>
	/// ボタン押下
	/// </summary>
	public void OnTap(int order) {

		Debug.Log("dial no :" + order);

		SoundManager.Instance.PlaySE(define.SoundDial, 1.0f);

		int num = 0;
		// Values stay in 1–12, so a dial at 12 returns to 1.
		if (inputOrder[order] == 12) {
			num = 1;
		} else {
			num = inputOrder[order] + 1;
		}
		inputOrder[order] = num;

		// Each step is -30 degrees. Value 3 gives -90 degrees and value 12 gives -360, a full
		// turn.
		float rot = -30 * num;
		GameObject obj = transform.FindChild("DIAL_" + (order + 1)).gameObject;

		// Setting the absolute rotation overwrites any rotation the dial had before.
		obj.transform.rotation = Quaternion.Euler(0, 0, rot);

		// 判定
		if (JudgeCurrect()) {
			_dummy.SetActive(true);

			//遅延で再生・クリア
			Observable.Timer(TimeSpan.FromSeconds(1.0f)).Subscribe(_ => {
				ClearNumber();
			});
		}
	}

	/// <summary>
	/// 宝物発生
	/// </summary>
	public void ClearNumber() {
		if(em.SetEvent(eventName) == true) {
			em.StartEvent();
			Destroy(this.gameObject);
		}
	}
}
