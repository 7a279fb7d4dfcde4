/*
 * Runs a picture-code lock on a tablet. Each OnTap cycles one slot through the values 0–4,
 * wrapping back to 0, and shows the matching sprite at native size. OnCommitTap re-runs the same
 * check without changing input. On a match from either path, _dummy is shown and, after half a
 * second, eventName starts and the object is destroyed.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GimmickShelfTabletImageScript : MonoBehaviour {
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

	public void OnTap(int order) {

		SoundManager.Instance.PlaySE(define.SoundInputPc, 1.0f);

		int num = 0;
		// Values wrap from 4 back to 0, giving five images for each slot.
		if (inputOrder[order] == 4) {
			num = 0;
		} else {
			num = inputOrder[order] + 1;
		}
		inputOrder[order] = num;

		// Sprite names are 1-based, so value 0 loads "shelf_phone_03_1" and value 4 loads
		// "shelf_phone_03_5".
		string s = (num + 1).ToString();
		GameObject obj = transform.FindChild("BTN_" + (order + 1).ToString() + "/Image").gameObject;
		SetAtlasSprite.SetSprite(obj, "Event/ShelfAtlas_2", "shelf_phone_03_" + s, false);
		// The image is resized to the sprite's own size each time it is swapped.
		obj.GetComponent<Image>().SetNativeSize();

		// 判定
		if (JudgeCurrect()) {
			_dummy.SetActive(true);

			//遅延で再生・クリア
			Observable.Timer(TimeSpan.FromSeconds(.5f)).Subscribe(_ => {
				ClearNumber(eventName);
			});
		}
	}

	/// <summary>
	/// Checks the current input as it stands. A match can schedule ClearNumber here as well as from
	/// OnTap.
	/// </summary>
	public void OnCommitTap() {

		//決定音再生
		SoundManager.Instance.PlaySE(define.SoundInputPc, 1.0f);

		// 判定
		if (JudgeCurrect()) {

			_dummy.SetActive(true);

			//遅延で再生・クリア
			Observable.Timer(TimeSpan.FromSeconds(.5f)).Subscribe(_ => {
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
