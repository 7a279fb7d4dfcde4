/*
 * Drives a dial lock whose digits are held in inputOrder, one entry per button. Each tap steps
 * that digit from 0 up to 9 and then back to 0, updates the number image, and compares all digits
 * with two configured codes. When either code matches, the dummy object appears and an unlock
 * sound plays. Half a second later ClearNumber passes that code's event name to the EventManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using System;

public class GimmickBathroomKnobNumScript : MonoBehaviour {
	[SerializeField] private GameObject _dummy;

	[SerializeField]
	public string eventName ;
	[SerializeField]
	public string eventName2 ;
	private EventManager em;
	[SerializeField]
	public List<int> correctList = new List<int>();
	[SerializeField]
	public List<int> correctList2 = new List<int>();
	[SerializeField]
	public List<int> inputOrder = new List<int>();

	// Use this for initialization
	void Start () {
		em = GameObject.Find ("Manager").GetComponent<EventManager> ();
	}


	/// <summary>
	/// 以下正解判定.
	/// </summary>
	/// <returns><c>true</c>, if currect was judged, <c>false</c> otherwise.</returns>
	private bool JudgeCurrect(){

		bool ret = false;
		int n = 0;
		int cnt = 0;
		foreach(var order in inputOrder) {
			if (order == correctList[n]) {
				cnt++;
			}
			n++;
		}
		if (inputOrder.Count == cnt) {
			ret = true;
		} else {
			ret = false;
		}
		return ret;
	}
	private bool JudgeCurrect2(){

		bool ret = false;
		int n = 0;
		int cnt = 0;
		foreach(var order in inputOrder) {
			if (order == correctList2[n]) {
				cnt++;
			}
			n++;
		}
		if (inputOrder.Count == cnt) {
			ret = true;
		} else {
			ret = false;
		}
		return ret;
	}

	/// <summary>
	/// order is zero-based and must be a valid index into inputOrder, whose length is set in the
	/// inspector.
	/// </summary>
	public void OnTap(int order){
		SoundManager.Instance.PlaySE (define.SoundSwitch, 1.0f);

		int nextNum = 0;
		// Digits wrap: 9 becomes 0, and any other value goes up by one, so 4 becomes 5.
		if (inputOrder [order] == 9) {
			nextNum = 0;
		} else {
			nextNum = inputOrder [order] + 1;
		}
		inputOrder[order]=nextNum;

		string fileNum = nextNum.ToString();
		// Button children are numbered from 1, so order 0 updates BTN_1/Image.
		GameObject obj = transform.FindChild ("BTN_" + (order+1).ToString() + "/Image").gameObject;
		SetAtlasSprite.SetSprite (obj, "UI/NumberAtlas_1", "num_01_" + fileNum, false);

		if (JudgeCurrect()) {
			_dummy.SetActive (true);

			SoundManager.Instance.PlaySE (define.SoundKeyUnlock, 1.0f);

			Observable.Timer (TimeSpan.FromSeconds (0.5)).Subscribe (_ => {
				ClearNumber(eventName);
			});
		}
		if (JudgeCurrect2()) {
			_dummy.SetActive (true);

			SoundManager.Instance.PlaySE (define.SoundKeyUnlock, 1.0f);

			Observable.Timer (TimeSpan.FromSeconds (0.5)).Subscribe (_ => {
				ClearNumber(eventName2);
			});
		}


	}

	/// <summary>
	/// If SetEvent returns false, the object stays in place and can be tapped again.
	/// </summary>
	public void ClearNumber(string n){
		if (em.SetEvent (n)) {
			em.StartEvent ();

			//アイテムゲットしたタイミングで自身を破壊する
			Destroy (this.gameObject);
		}
	}

}
