/*
 * Runs two puzzles on one box. Key presses are appended to inputOrder and each pressed key is
 * disabled. Once as many keys are pressed as correctList holds, the sequence is checked. A wrong
 * sequence clears the input and re-enables every key under _keyGroup. A right one starts eventName
 * and destroys the box. Separately, screws removed with the spanner count toward eventName2, which
 * is requested from the second removal on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GimmickShelfColorInputBoxScript : MonoBehaviour {
	[SerializeField]
	GameObject _keyGroup;

	[SerializeField]
	GameObject _lid;

	[SerializeField]
	GameObject _dummy;

	[SerializeField]
	int _tapCnt;

	[SerializeField]
	int _nejiTapCnt;

	[SerializeField]
	public string eventName;
	[SerializeField]
	public string eventName2;
	EventManager em;

	[SerializeField]
	string _seTapStr;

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

		// On a mismatch the input is reset here, so the player starts a new sequence from an empty
		// list.
		if(inputOrder.Count == cnt) {
			ret = true;
		} else {
			ret = false;
			inputOrder.Clear();
			_tapCnt = 0;
			foreach (Transform n in _keyGroup.transform) {

				n.gameObject.GetComponent<Button>().interactable = true;
			}

		}
		Debug.Log("ret:" + ret);
		return ret;
	}

	/// <summary>
	/// ボタン押下
	/// </summary>
	public void OnTapSwitch(GameObject obj) {
		// Key object names must parse as integers, for example "4", and that number is the
		// recorded value.
		inputOrder.Add(int.Parse(obj.name));

		if (!string.IsNullOrEmpty(_seTapStr)) {
			SoundManager.Instance.PlaySE(_seTapStr, 1.0f);
		}

		_tapCnt++;

		obj.GetComponent<Button>().interactable = false;

		// Judging waits for a full-length sequence, so a wrong key shows no result until the last
		// key is pressed.
		if(inputOrder.Count == correctList.Count) {
			// 判定
			if (JudgeCurrect()) {
				if (em.SetEvent(eventName) == true) {
					em.StartEvent();
					Destroy(this.gameObject);
				}

			}

		}
	}

	/// <summary>
	/// ボタン押下
	/// </summary>
	public void OnTapNeji(GameObject obj) {
		// スパナ装備のみ反応
		if(!GameData.Instance.SetItem.Equals("item_spanner")) {
			return;
		}

		// Hiding the screw object keeps it from counting twice.
		obj.SetActive(false);
		_nejiTapCnt++;

		SoundManager.Instance.PlaySE(define.SoundNeji, 1.0f);
		// The check is at least 2, so every later removal asks for eventName2 again.
		if(_nejiTapCnt >= 2) {
			if (em.SetEvent(eventName2) == true) {
				em.StartEvent();
			}
		}

	}
}
