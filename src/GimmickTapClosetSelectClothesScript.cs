/*
 * Hanger puzzle: tapping a hanger whose name is a number shows the shirt with that number under
 * _shirtGrp, shakes it and records the number. Once five hangers have been tapped, the recorded
 * numbers are compared with currentOrder by position. A full match starts eventName through the
 * EventManager and destroys this object. Otherwise InitStatus clears the input and hides every
 * shirt. OnNejiTap is a separate path: while "item_driver" is the selected item, it hides the
 * tapped screw and shows the same-named child of _colorGrp.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GimmickTapClosetSelectClothesScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _kagoObj;
	[SerializeField]
	private GameObject _shirtGrp;
	[SerializeField]
	private GameObject _colorGrp;

	[SerializeField]
	private List<int> currentOrder = new List<int>();
	[SerializeField]
	private List<int> inputOrder = new List<int>();

	[SerializeField]
	public int tapCount = 0;

	[SerializeField]
	public string eventName;
	private EventManager em;

	// タップ時のSE
	[SerializeField]
	private string _seTapStr = null;

	// Use this for initialization
	void Start()
	{
		em = GameObject.Find("Manager").GetComponent<EventManager>();
	}

	/// <summary>
	/// Indexes currentOrder by position, so it needs at least as many entries as inputOrder; extra
	/// entries are ignored.
	/// </summary>
	private bool JudgeCurrect()
	{
		bool ret =  false;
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

	public void InitStatus()
	{
		inputOrder.Clear();
		foreach (Transform child in _shirtGrp.transform) {
			child.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// ネジをタップ
	/// </summary>
	/// <param name="obj"></param>
	public void OnNejiTap(GameObject obj)
	{
		if(!GameData.Instance.SetItem.Equals("item_driver")) {
			return;
		}
		SoundManager.Instance.PlaySE(define.SoundNeji);
		obj.SetActive(false);
		_colorGrp.transform.FindChild(obj.name).gameObject.SetActive(true);
	}

	/// <summary>
	/// ハンガータップ
	/// </summary>
	/// <param name="obj"></param>
	public void OnHungerTap(GameObject obj)
	{
		// Hanger names must parse as integers, because int.Parse throws on anything else. A shirt
		// that is already shown returns early, so each number is recorded at most once per
		// attempt.
		int num = int.Parse(obj.name);
		if(_shirtGrp.transform.FindChild(num.ToString()).gameObject.activeSelf) {
			return;
		}

		inputOrder.Add(num);
		_shirtGrp.transform.FindChild(num.ToString()).gameObject.SetActive(true);
		_shirtGrp.transform.FindChild(num.ToString()).gameObject.GetComponent<Animator>().Play("Anim_shake_closet_shirts", 0, 0);
		if (!string.IsNullOrEmpty(_seTapStr)) {
			SoundManager.Instance.PlaySE(_seTapStr);
		}

		//5枚揃ってなければ戻る
		if(5>inputOrder.Count) {
			return;
		}

		// A wrong order resets through InitStatus, so the player starts again from no shirts
		// shown.
		if(JudgeCurrect()) {
			if(em.SetEvent(eventName)) {
				em.StartEvent();
				Destroy(this.gameObject);
			}
		} else {
			InitStatus();
		}
	}
}
