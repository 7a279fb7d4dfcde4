/*
 * Buttons sit under parent objects named by slot number from 1. Pressing one clears the PUSHED
 * marker on every sibling, marks the pressed button, and stores its numeric name in inputOrder at
 * the parent's slot. After each press, all slots are compared with correctList, and a full match
 * starts eventName.
 */
using System.Collections.Generic;
using UnityEngine;

//ソファーのボタン
public class GimmickTapSofaBtnScript : MonoBehaviour
{
	[SerializeField]
	public GameObject line1;

	[SerializeField]
	public List<int> correctList = new List<int>();
	/// <summary>
	/// Must be sized in the inspector with one entry per slot, because OnTap writes by index and
	/// never adds.
	/// </summary>
	[SerializeField]
	public List<int> inputOrder = new List<int>();

	[SerializeField]
	public string eventName;
	private EventManager em;

	// Use this for initialization
	void Start()
	{
		em = GameObject.Find("Manager").GetComponent<EventManager>();
	}

	/// <summary>
	/// Never clears the input, since each slot keeps its last pressed value. E.g. correctList 2,1,3
	/// with inputOrder 2,1,0 gives 2 hits of 3, so it returns false.
	/// </summary>
	private bool JudgeCurrect()
	{
		bool ret =  false;
		int cnt = 0;
		int hitCnt = 0;
		foreach (var order in inputOrder)
		{
			if(order==correctList[cnt]) {
				hitCnt++;
			}
			cnt++;
		}

		if(inputOrder.Count == hitCnt) {
			ret = true;
		} else {
			ret = false;
		}

		Debug.Log("ret:"+ret);
		return ret;
	}

	/*
	ソファーのボタン
	*/
	public void OnTap(GameObject tObj)
	{
		GameObject parent = tObj.transform.parent.gameObject;
		foreach (Transform child in parent.transform)
		{
			child.gameObject.transform.FindChild("PUSHED").gameObject.SetActive(false);
		}


		SoundManager.Instance.PlaySE(define.SoundSwitch);
		tObj.transform.FindChild("PUSHED").gameObject.SetActive(true);
		// E.g. button "3" under parent "2" sets inputOrder[1] to 3.
		inputOrder[int.Parse(parent.name)-1] = int.Parse(tObj.name);

		if(JudgeCurrect()) {
			if(em.SetEvent(eventName)) {
				em.StartEvent();
				Destroy(this.gameObject);
			}
		}
	}
}
