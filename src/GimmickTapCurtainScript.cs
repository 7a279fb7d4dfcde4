/*
 * Each tap plays the curtain sound and alternates the curtain sprite, open on odd counts and
 * closed on even ones. When the count reaches completeCount exactly, the hint object is shown.
 */
using UnityEngine;
using DG.Tweening;

public class GimmickTapCurtainScript : MonoBehaviour
{
	[SerializeField]
	public GameObject tapObj;
	[SerializeField]
	private GameObject _curtain;
	[SerializeField]
	private GameObject _hintObj;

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
		SoundManager.Instance.PlaySE(define.SoundCurtain);
		// First tap: nowCount 1, odd, so the curtain opens. Second tap: 2, even, so it closes.
		if(nowCount%2==0) {
			SetAtlasSprite.SetSprite(_curtain, "Event/WindowAtlas_1", "curtain_close");
		} else {
			SetAtlasSprite.SetSprite(_curtain, "Event/WindowAtlas_1", "curtain_open");
		}

		// Exact equality, so only the tap that lands on completeCount shows the hint; later taps
		// keep counting without changing it.
		if(completeCount == nowCount) {
			_hintObj.SetActive(true);
		}
	}
}
