/*
 * Runs a one-tap-per-button puzzle that works only while the spanner item is equipped. Each
 * accepted tap sets that button's slot in inputOrder to 1, swaps its sprite to an open-hole image,
 * disables it and shrinks it. After every tap, inputOrder is compared slot by slot with
 * correctList. On a full match, the scene's EventManager is asked to queue and start eventName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GimmickDeskWindowAntennaNicoNicoScript : MonoBehaviour {
	[SerializeField]
	GameObject _kigouGrp;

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
	public void OnTap(GameObject obj) {

		// スパナ装備のみ
		if (!GameData.Instance.SetItem.Equals("item_spanner")) {
			return;
		}

		// Button objects are named with 1-based numbers, so a button named "3" writes to index 2.
		int num = int.Parse(obj.name) - 1;
		Debug.Log("btn no :" + num);

		SoundManager.Instance.PlaySE(define.SoundNeji, 1.0f);

        // Slots only ever move to 1 here, so correctList should hold 1 in every slot that has to
        // be opened.
        inputOrder[num] = 1;

		// テクスチャを変更・クリック停止・サイズを戻す
		SetAtlasSprite.SetSprite(obj, "Event/WindowAtlas_2", "window_antenna_ana", false);
		obj.GetComponent<Button>().enabled = false;
		// Disabling the Button component stops a second tap on the same slot.
		obj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

		// 判定
		if (JudgeCurrect()) {
			// ギミッククリア
			ClearAction();
		}
	}

	/// <summary>
	/// 宝物発生
	/// </summary>
	public void ClearAction() {

		// StartEvent runs only when SetEvent accepts the event name.
		if (em.SetEvent(eventName) == true) {
			em.StartEvent();
		}

	}


}
