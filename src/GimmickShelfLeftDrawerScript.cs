/*
 * Runs a left/right tap-sequence lock. Each OnTap appends true or false to inputOrder and plays a
 * switch sound. The sequence is checked once its length equals currentOrder. A wrong sequence
 * clears the input to start over. A right one disables both buttons, shows _dummy and, after half
 * a second, starts eventName and destroys the object.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GimmickShelfLeftDrawerScript : MonoBehaviour {
	[SerializeField]
	GameObject _dummy;

	[SerializeField]
	GameObject _leftObj;

	[SerializeField]
	GameObject _rightObj;

	[SerializeField]
	public int tapCount;

	[SerializeField]
	public string eventName;
	EventManager em;

	[SerializeField]
	public List<bool> currentOrder = new List<bool>();
	[SerializeField]
	List<bool> inputOrder = new List<bool>();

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

		// boolリストの個数判定
		if(inputOrder.Count != currentOrder.Count) {
			return ret;
		}
		// tapCount is reset only when a full-length sequence is judged, so it counts taps within
		// one attempt.
		tapCount = 0;

		// 入力順を比較
		int s = 0;
		int cnt = 0;
		foreach(var key in inputOrder) {
			if(key == currentOrder[s]) {
				cnt++;
			}
			s++;
		}
		if(inputOrder.Count == cnt) {
			ret = true;
		} else {
			// Clearing on a mismatch keeps inputOrder from ever growing past currentOrder's
			// length.
			inputOrder.Clear();
			ret = false;
		}

		return ret;
	}

	public void OnTap(bool flg) {
		tapCount++;
		Debug.Log("Tap count:" + tapCount);

		inputOrder.Add(flg);
		SoundManager.Instance.PlaySE(define.SoundSwitch, 1.0f);

		// 判定
		if (JudgeCurrect()) {
			SoundManager.Instance.PlaySE(define.SoundKeyUnlock, 1.0f);

			// クリック停止
			_dummy.SetActive(true);
			// Both buttons are disabled so no more input arrives during the delay.
			_rightObj.GetComponent<Button>().enabled = false;
			_leftObj.GetComponent<Button>().enabled = false;

			//遅延で再生・クリア
			Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(_ => {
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
