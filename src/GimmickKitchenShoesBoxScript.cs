/*
 * Runs a three-wheel letter lock on the shoe box. Up and down buttons sit under a parent whose
 * name is the 1-based wheel number. Each press steps that wheel's value through 1–26 with
 * wraparound and shows its letter from mojiMap. When inputOrder matches correctList, _dummy is
 * shown and eventName is started one second later.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GimmickKitchenShoesBoxScript : MonoBehaviour {
	[SerializeField]
	GameObject _dummy;

	[SerializeField]
	GameObject _lid;

	/// <summary>
	/// The keys 1–26 map to A–Z, so wheel values are 1-based.
	/// </summary>
	[SerializeField]
	public readonly Dictionary<int,string> mojiMap = new Dictionary<int, string>(){
		{1,"A"},
		{2,"B"},
		{3,"C"},
		{4,"D"},
		{5,"E"},
		{6,"F"},
		{7,"G"},
		{8,"H"},
		{9,"I"},
		{10,"J"},
		{11,"K"},
		{12,"L"},
		{13,"M"},
		{14,"N"},
		{15,"O"},
		{16,"P"},
		{17,"Q"},
		{18,"R"},
		{19,"S"},
		{20,"T"},
		{21,"U"},
		{22,"V"},
		{23,"W"},
		{24,"X"},
		{25,"Y"},
		{26,"Z"}};

	/// <summary>
	/// Through mojiMap, the default values read C, U, T. The serialized Inspector value can replace
	/// them.
	/// </summary>
	[SerializeField]
	public List<int> correctList = new List<int>() {3,21,20};
	[SerializeField]
	public List<int> inputOrder = new List<int>() {1,1,1};

	[SerializeField]
	public string eventName;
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
	public void OnTap(GameObject obj) {
		// The wheel index comes from the parent's name, so a parent named "2" gives index 1.
		int num = int.Parse(obj.transform.parent.gameObject.name) - 1;
		Debug.Log("dial no :" + num);
		SoundManager.Instance.PlaySE(define.SoundDial, 1.0f);

		int st = 0;
		// A button named "Up" steps forward and wraps from 26 to 1. Any other name steps back and
		// wraps from 1 to 26.
		if(obj.name.Equals("Up")) {
			if (inputOrder[num] == 26) {
				st = 1;
			} else {
				st = inputOrder[num] + 1;
			}
		} else {
			if (inputOrder[num] == 1) {
				st = 26;
			} else {
				st = inputOrder[num] - 1;
			}
		}
		inputOrder[num] = st;

		// The letter is written to the "Text" child that sits beside the tapped button.
		obj.transform.parent.gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>().text = mojiMap[st];

		// 判定
		if (JudgeCurrect()) {
			_dummy.SetActive(true);

			//遅延で再生・クリア
			Observable.Timer(TimeSpan.FromSeconds(1.0f)).Subscribe(_ => {
				ClearAction();
			});

		}
	}

	/// <summary>
	/// 宝物発生
	/// </summary>
	public void ClearAction() {

		if(em.SetEvent(eventName) == true) {

			em.StartEvent();
		}
	}


}
