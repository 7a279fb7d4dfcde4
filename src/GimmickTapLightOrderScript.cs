/*
 * Each tap on the right (true) or left (false) light toggles that light's Image between fully
 * opaque and fully transparent and records the side. After every tap, JudgeCurrect checks the
 * recorded sides against a four-step currentOrder. On a full match, both light buttons are
 * disabled and eventName is started, and this object is destroyed only if SetEvent accepts the
 * event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GimmickTapLightOrderScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _leftLight;
	[SerializeField]
	private GameObject _rightLight;

	/// <summary>
	/// Expected sequence: left, left, right, left.
	/// </summary>
	[SerializeField]
	private List<bool> currentOrder = 
		new List<bool> {
			false, false, true, false
		};

	[SerializeField]
	private List<bool> inputOrder = 
		new List<bool>();

	[SerializeField]
	public int tapCount = 0;

	[SerializeField]
	public string eventName;
	private EventManager em;

	// Use this for initialization
	void Start()
	{
		em = GameObject.Find("Manager").GetComponent<EventManager>();
	}

	/// <summary>
	/// Same length rules as the closet order check. A sequence longer than currentOrder clears the
	/// input and tapCount but leaves the lights as they are.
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

	public void OnTap(bool flg)
	{
		tapCount++;
		Debug.Log("Tap count:"+tapCount);
		SoundManager.Instance.PlaySE(define.SoundSwitch);
		inputOrder.Add(flg);

		if(flg) {
			// Any alpha other than exactly 1 counts as off, so a light with alpha 0.5 turns fully
			// on at the next tap.
			if(_rightLight.GetComponent<Image>().color.a!=1f) {
				_rightLight.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			} else {
				_rightLight.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
			}

		} else {
			if(_leftLight.GetComponent<Image>().color.a!=1f) {
				_leftLight.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			} else {
				_leftLight.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
			}
		}

		// A mismatch at length four has already cleared inputOrder inside JudgeCurrect, so the
		// next tap starts a new attempt.
		if(JudgeCurrect()) {
			_rightLight.GetComponent<Button>().enabled = false;
			_leftLight.GetComponent<Button>().enabled  = false;

			if(em.SetEvent(eventName)) {
				em.StartEvent();
				Destroy(this.gameObject);
			}
		}
	}
}
