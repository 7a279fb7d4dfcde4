/*
 * Lever puzzle gated by three checks: no lever move in progress, FLG_STAGE33_TOILET_COMPLETE unset
 * and FLG_STAGE33_USE_PENCIL set. A tap on the object named "Left" records false and shows the
 * left lever. Any other name records true and shows the right lever. One second later, a UniRx
 * timer calls OnTapComplete, which returns the lever to the middle and compares the taps with the
 * six-step currentOrder. A match starts eventName; this object is not destroyed, and the
 * completion flag is only read here.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UniRx;

public class GimmickToiletLeverScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _leverGrp;
	[SerializeField]
	private GameObject _leftObj;
	[SerializeField]
	private GameObject _middleObj;
	[SerializeField]
	private GameObject _rightObj;

	/// <summary>
	/// Expected sequence, false being left: left, right, right, left, right, left.
	/// </summary>
	[SerializeField]
	public List<bool> currentOrder = 
		new List<bool> {
			false, true, true, false, true, false
		};
	[SerializeField]
	public List<bool> inputOrder = 
		new List<bool>();

	[SerializeField]
	public int tapCount = 0;
	private bool _isMove = false;

	[SerializeField]
	public string eventName;
	private EventManager em;

	// Use this for initialization
	void Start()
	{
		em = GameObject.Find("Manager").GetComponent<EventManager>();
		InitLever();
	}

	/// <summary>
	/// Hides every child of _leverGrp before showing _middleObj, so the middle lever ends up
	/// visible even if it is one of those children.
	/// </summary>
	private void InitLever()
	{
		foreach (Transform child in _leverGrp.transform) {
			child.gameObject.SetActive(false);
		}
		_middleObj.SetActive(true);
	}

	/// <summary>
	/// At equal length, zeroes tapCount and clears the input on any mismatch. A sequence longer
	/// than currentOrder is also cleared.
	/// </summary>
	private bool JudgeCurrect()
	{
		bool ret =  false;
		if(inputOrder.Count != currentOrder.Count) {
			if(inputOrder.Count>currentOrder.Count) {
				tapCount = 0;
				inputOrder.Clear();
			}
			return ret;
		}
		tapCount = 0;

		int cnt = 0;
		int hitCnt = 0;
		foreach (var order in inputOrder)
		{
			if(order==currentOrder[cnt]) {
				hitCnt++;
			}
			cnt++;
		}

		if(inputOrder.Count == hitCnt) {
			ret = true;
		} else {
			inputOrder.Clear();
			ret = false;
		}
		return ret;
	}

	public void OnTap(GameObject obj)
	{
		//初期化中はスキップ
		if(_isMove) {
			return;
		}

		//コンプリート後はスキップ
		if(GameData.Instance.GetEventFlg("FLG_STAGE33_TOILET_COMPLETE")) {
			return;
		}

		//鉛筆の芯を使っていなければスキップ
		if(!GameData.Instance.GetEventFlg("FLG_STAGE33_USE_PENCIL")) {
			return;
		}

		tapCount++;
		Debug.Log("Tap count:"+tapCount);
		//sound
		SoundManager.Instance.PlaySE(define.SoundToiletFlush);

		// Only the exact name "Left" counts as left; every other tapped object counts as right.
		if(obj.name.Equals("Left")) {
			inputOrder.Add(false);
			_middleObj.SetActive(false);
			_leftObj.SetActive(true);
		} else {
			inputOrder.Add(true);
			_middleObj.SetActive(false);
			_rightObj.SetActive(true);
		}
		//水を流しながらレバーを倒す時間
		_isMove = true;
		// _isMove is set before the timer, so taps during this second return at the first check
		// until OnTapComplete clears it.
		Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
		{
			OnTapComplete();
		});
	}

	public void OnTapComplete()
	{
		_isMove = false;
		//レバーを初期化
		InitLever();

		// After a match, inputOrder still holds six entries, so a further accepted tap makes seven
		// and JudgeCurrect then clears it.
		if(JudgeCurrect()) {
			if(em.SetEvent(eventName)) {
				em.StartEvent();
			}
		}
	}
}
