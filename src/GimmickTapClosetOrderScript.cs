/*
 * Tapping the right or left closet door toggles that door's sprite, position and sound, and
 * appends true (right) or false (left) to inputOrder. After each tap, JudgeCurrect compares the
 * collected taps with currentOrder. It waits until there are as many taps as expected entries.
 * When all six match, both door buttons are disabled, the event named eventName is passed to the
 * EventManager found on "Manager", and this object is destroyed only if that event is accepted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GimmickTapClosetOrderScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _leftObj;
	[SerializeField]
	private GameObject _rightObj;

	/// <summary>
	/// Expected tap sequence, where true is the right door and false the left: right, right, left,
	/// right, left, left.
	/// </summary>
	[SerializeField]
	private List<bool> currentOrder = 
		new List<bool> {
			true, true, false, true, false, false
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
	/// Returns false while fewer taps than expected have been collected. At equal length it zeroes
	/// tapCount and counts positional matches. A partial match clears inputOrder but leaves the
	/// doors as they are; e.g. input right, right, left, right, left, right gives 5 hits of 6, so
	/// it clears and returns false.
	/// </summary>
	private bool JudgeCurrect()
	{
		bool ret =  false;
		if(inputOrder.Count != currentOrder.Count) {
			// Only a sequence longer than currentOrder resets everything, putting both doors back
			// to the closed sprites and the same closed positions OnTap uses.
			if(inputOrder.Count>currentOrder.Count) {
				tapCount = 0;
				inputOrder.Clear();

				SetAtlasSprite.SetSprite(_rightObj, "Event/ClosetAtlas_1", "closet_right_door_close");
				SetAtlasSprite.SetSprite(_leftObj, "Event/ClosetAtlas_1", "closet_left_door_close");
				_rightObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(115f,  40f);
				_leftObj.GetComponent<RectTransform>().anchoredPosition  = new Vector2(-85f,  40f);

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
		inputOrder.Add(flg);

		if(flg) {
			// Door state is read from the current sprite name, so this string must match the
			// closed sprite name set here and in JudgeCurrect exactly.
			if(_rightObj.GetComponent<Image>().sprite.name.Equals("closet_right_door_close")) {
				SetAtlasSprite.SetSprite(_rightObj, "Event/ClosetAtlas_1", "closet_right_door");
				_rightObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(260f, 80f);
				SoundManager.Instance.PlaySE(define.SoundOpenWoodDoor);
			} else {
				SetAtlasSprite.SetSprite(_rightObj, "Event/ClosetAtlas_1", "closet_right_door_close");
				_rightObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(115f,  40f);
				SoundManager.Instance.PlaySE(define.SoundCloseWoodDoor);
			}
			// Resizes the Image to the newly set sprite's own size, since open and closed doors
			// use different sprites.
			_rightObj.GetComponent<Image>().SetNativeSize();

		} else {
			if(_leftObj.GetComponent<Image>().sprite.name.Equals("closet_left_door_close")) {
				SetAtlasSprite.SetSprite(_leftObj, "Event/ClosetAtlas_1", "closet_left_door");
				_leftObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-230f, 80f);
				SoundManager.Instance.PlaySE(define.SoundOpenWoodDoor);
			} else {
				SetAtlasSprite.SetSprite(_leftObj, "Event/ClosetAtlas_1", "closet_left_door_close");
				_leftObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-85f,  40f);
				SoundManager.Instance.PlaySE(define.SoundCloseWoodDoor);
			}
			_leftObj.GetComponent<Image>().SetNativeSize();
		}

		if(JudgeCurrect()) {
			_rightObj.GetComponent<Button>().enabled = false;
			_leftObj.GetComponent<Button>().enabled  = false;

			if(em.SetEvent(eventName)) {
				em.StartEvent();
				Destroy(this.gameObject);
			}
		}
	}
}
