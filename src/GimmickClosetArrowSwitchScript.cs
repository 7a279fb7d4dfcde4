/*
 * Collects arrow taps by the integer in each tapped object's name. Once there are as many as in
 * correctList, they are compared in order. A match starts the configured event through the
 * EventManager and destroys this object, while a mismatch empties the input for a fresh try. The
 * hole object appears one second after Start, and tapping the knob swaps the out object for the in
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using System;

public class GimmickClosetArrowSwitchScript : MonoBehaviour {
	[SerializeField] private GameObject _keyGroup;
	[SerializeField] private GameObject _outObj;
	[SerializeField] private GameObject _inObj;
	[SerializeField] private GameObject _hole;

	private int tapCnt;
	[SerializeField]
	public string eventName ;
	private EventManager em;
	[SerializeField] private string _seTapStr;
	[SerializeField]
	public List<int> correctList = new List<int>();
	[SerializeField]
	public List<int> inputOrder = new List<int>();

	// Use this for initialization
	void Start () {
		em = GameObject.Find ("Manager").GetComponent<EventManager> ();
		Observable.Timer (TimeSpan.FromSeconds (1.0)).Subscribe (_ => {
			_hole.SetActive(true);
		});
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
			// Clearing on a mismatch lets the next tap begin a new attempt; without it, the count
			// would grow past correctList's length and never be judged again.
			inputOrder.Clear();
		}
		Debug.Log ("ret:" + ret);
		return ret;
	}

	public void OnTapArrow(GameObject obj){
		inputOrder.Add (int.Parse(obj.name));

		if (!String.IsNullOrEmpty(_seTapStr)) {
			//SE再生
			SoundManager.Instance.PlaySE (_seTapStr, 1.0f);
		}
		tapCnt++;
		// Judging is skipped until the input length equals correctList's length.
		if (inputOrder.Count != correctList.Count) {
			return;
		}
		if (JudgeCurrect()) {
			if (em.SetEvent (eventName)) {
				em.StartEvent ();
				//アイテムゲットしたタイミングで自身を破壊する
				Destroy (this.gameObject);
			}
		}
	}

		public void OnTapKnob(){
		SoundManager.Instance.PlaySE (define.SoundSwitch, 1.0f);
			_outObj.SetActive(false);
			_inObj.SetActive(true);
	}

}
