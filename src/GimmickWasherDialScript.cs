/*
 * Three dials each hold a position from 1 to 4 in inputOrder. A tap advances one dial cyclically,
 * rotates its "DIAL_n" child to the angle for that position, and compares all three dials with
 * correctList. A full match disables the three dial buttons and starts eventName, and this object
 * is destroyed only if SetEvent accepts the event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 洗濯機のボタン
public class GimmickWasherDialScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _leftDial;
	[SerializeField]
	private GameObject _centerDial;
	[SerializeField]
	private GameObject _rightDial;

	/// <summary>
	/// Positions map to z angles 90 degrees apart, from -45 for position 1 to -315 for position 4.
	/// </summary>
	[SerializeField]
	public readonly Dictionary<int, float> rotateValue = new Dictionary<int, float> {
		{1, -45}, {2, -135}, {3, -225}, {4, -315}
	};
	[SerializeField]
	public List<int> correctList = new List<int>{ 3, 3, 2 };
	/// <summary>
	/// Starting positions 1, 2, 4, which differ from the solution 3, 3, 2.
	/// </summary>
	[SerializeField]
	public List<int> inputOrder = new List<int>{ 1, 2, 4 };

	[SerializeField]
	public string eventName;
	private EventManager em;

	// Use this for initialization
	void Start()
	{
		em = GameObject.Find("Manager").GetComponent<EventManager>();
	}

	/// <summary>
	/// Does not clear on mismatch, because the dials keep their positions. E.g. 3, 3, 1 gives 2
	/// hits of 3, so it returns false.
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
		return ret;
	}

	/*
	// 洗濯機のボタン、回転表示変更
	*/
	public void OnTap(int order)
	{
		Debug.Log("dial no :"+order);
		SoundManager.Instance.PlaySE(define.SoundDial);

		//回転状態
		int num = 0;
		// order is the zero-based dial index. E.g. order 0 at position 4 wraps to 1, stores it,
		// and rotates "DIAL_1" to -45 degrees.
		if(inputOrder[order]==4) {
			num = 1;
		} else {
			num = inputOrder[order]+1;
		}

		//再格納
		inputOrder[order] = num;
		//回転Value
		float val = rotateValue[num];

		// Child names are one-based, so index 0 maps to "DIAL_1".
		var dist = transform.FindChild("DIAL_"+(order+1).ToString()).gameObject;
		dist.transform.rotation = Quaternion.Euler(new Vector3(0, 0, val));

		if(JudgeCurrect()) {
			_leftDial.GetComponent<Button>().enabled   = false;
			_centerDial.GetComponent<Button>().enabled = false;
			_rightDial.GetComponent<Button>().enabled  = false;
			if(em.SetEvent(eventName)) {
				em.StartEvent();
				Destroy(this.gameObject);
			}
		}
	}
}
