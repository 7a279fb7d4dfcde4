/*
 * Runs a three-dial letter lock on the fridge box. Each OnTap call steps one dial forward within
 * its own range of mojiMap keys, stores the value in inputOrder and swaps that dial's sprite. When
 * all three values match correctList, _dummy is shown and the unlock sound plays. Half a second
 * later, eventName is started and the panel destroys itself.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GimmickFridgeBoxPanelScript : MonoBehaviour {
	[SerializeField]
	GameObject _dummy;

	[SerializeField]
	public List<int> correctList = new List<int>();
	[SerializeField]
	public List<int> inputOrder = new List<int>();

	/// <summary>
	/// The keys form three ranges of five, 0–4, 5–9 and 10–14, one for each dial.
	/// </summary>
	public readonly Dictionary<int,string> mojiMap = new Dictionary<int, string>(){
		{0,"S"},
		{1,"T"},
		{2,"U"},
		{3,"V"},
		{4,"W"},
		{5,"A"},
		{6,"B"},
		{7,"C"},
		{8,"D"},
		{9,"E"},
		{10,"L"},
		{11,"M"},
		{12,"N"},
		{13,"O"},
		{14,"P"}
	};

	[SerializeField]
	public string eventName;
	[SerializeField]
	public string eventName2;
	EventManager em;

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
		// Each dial wraps inside its own range, so dial 1 steps from 9 back to 5 and from 7 to 8.
		// An order outside 0–2 writes 0.
		if(order == 0) {
			if (inputOrder[order] == 4) {
				num = 0;
			} else {
				num = inputOrder[order] + 1;
			}
		} else if(order == 1) {
			if (inputOrder[order] == 9) {
				num = 5;
			} else {
				num = inputOrder[order] + 1;
			}
		} else if(order == 2) {
			
			if (inputOrder[order] == 14) {
				num = 10;
			} else {
				num = inputOrder[order] + 1;
			}
		}
		inputOrder[order] = num;

		// For order 1 the child path is "BTN_2/Image", and the sprite name ends in the new value,
		// for example "..._alpha_6".
		GameObject obj = transform.FindChild("BTN_" + (order + 1).ToString() + "/Image").gameObject;
		SetAtlasSprite.SetSprite(obj, "Event/KitchenAtlas_2", "kitchen_refrigerator_hako_alpha_" + num, false);

		// 判定
		if (JudgeCurrect()) {

			//遅延で再生・クリア
			_dummy.SetActive(true);
			SoundManager.Instance.PlaySE(define.SoundKeyUnlock, 1.0f);
			// The delay lets the unlock sound play before the event starts.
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
			// The object is destroyed only when the event is accepted, so a refused event leaves
			// the panel in place.
			Destroy(this.gameObject);
		}
	}


}
