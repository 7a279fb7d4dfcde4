/*
 * OnTap counts taps and, on exactly completeCount, starts eventName and destroys this object if
 * the EventManager accepts it. OnMagatamaNo and OnMagatamaYes answer a prompt. No destroys the
 * "PREFAB_PUZZLE/PREFAB_BLOCK_PUZZLE_GARD" object and this one. Yes sends an analytics event,
 * deducts 5 through ReduceMagatama, switches the main camera, starts
 * "EVENT_MAGATAMA_CLEAR_BLOCK_PUZZLE" and destroys this object.
 */
using UnityEngine;

public class GimmickTapMultiTapScript : MonoBehaviour
{
	[SerializeField]
	public GameObject tapObj;

	[SerializeField]
	public int completeCount;
	[SerializeField]
	public int nowCount = 0;

	[SerializeField]
	public string eventName;
	private EventManager em;

	// Use this for initialization
	void Start()
	{
		em = GameObject.Find("Manager").GetComponent<EventManager>();
	}

	public void OnTap()
	{
		nowCount++;
		Debug.Log("Tap count:"+nowCount);

		// Taps past completeCount never match again, so if SetEvent refuses on that tap, the event
		// is not retried.
		if(completeCount == nowCount) {
			if(em.SetEvent(eventName)) {
				em.StartEvent();
				Destroy(this.gameObject);
			}
		}
	}

	/// <summary>
	/// 魔玉を使わないをクリック
	/// </summary>
	public void OnMagatamaNo()
	{
		SoundManager.Instance.PlaySE(define.SoundMenuCommon);
		Destroy(GameObject.Find("PREFAB_PUZZLE/PREFAB_BLOCK_PUZZLE_GARD").gameObject);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// 魔玉を使うをクリック
	/// </summary>
	public void OnMagatamaYes()
	{
		//GAv3
		GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendMagatamaEvent("30");

		SoundManager.Instance.PlaySE(define.SoundMenuCommon);
		// The deduction happens before the event is requested and whether or not SetEvent accepts
		// it.
		GameData.Instance.ReduceMagatama(5);

		GameObject.Find("Manager").GetComponent<EventManager>().SetMainCamera(true);
		if( GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_MAGATAMA_CLEAR_BLOCK_PUZZLE") ) {
			GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
		}
		Destroy(this.gameObject);
	}
}
