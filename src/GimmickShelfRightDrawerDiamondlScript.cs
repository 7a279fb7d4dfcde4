/*
 * Runs a digit-wheel lock. Each OnTap advances one wheel through 0–9, wrapping back to 0, and
 * writes the digit to its "BTN_n/Text" label. inputOrder is then compared with correctList. On a
 * full match, _dummy is shown, the unlock sound plays, and after half a second eventName starts
 * and the object is destroyed.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GimmickShelfRightDrawerDiamondlScript : MonoBehaviour {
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
		SoundManager.Instance.PlaySE(define.SoundSwitch, 1.0f);

		int num = 0;
		// inputOrder must already hold one entry for each wheel, because the tapped index is read
		// before it is written.
		if (inputOrder[order] == 9) {
			num = 0;
		} else {
			num = inputOrder[order] + 1;
		}
		inputOrder[order] = num;

		string s = num.ToString();
		// order 0 updates "BTN_1/Text", since the child names are 1-based.
		GameObject obj = transform.FindChild("BTN_" + (order + 1).ToString() + "/Text").gameObject;
		obj.GetComponent<Text>().text = s;

		// 判定
		if (JudgeCurrect()) {
			//クリア
			_dummy.SetActive(true);
			SoundManager.Instance.PlaySE(define.SoundKeyUnlock, 1.0f);

			//遅延で再生・クリア
			Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(_ => {
				ClearNumber(eventName);
			});

		}
	}



	/// <summary>
	/// 宝物発生
	/// </summary>
	public void ClearNumber(string n) {
		if(em.SetEvent(n) == true) {
			em.StartEvent();
			Destroy(this.gameObject);
		}
	}


}
