/*
 * Tapping hides the tap target, shows the lid and plays the box sound. It then enables the Button
 * on the child "EVENT_STAGE_16_TAP_DUSTPAPER", so the paper becomes tappable only after this tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickTapDustBoxScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _tapObj;
	[SerializeField]
	private GameObject _lidObj;

	// Use this for initialization
	void Start()
	{
		
	}

	public void OnTap() {
		_tapObj.SetActive(false);
		_lidObj.SetActive(true);
		SoundManager.Instance.PlaySE(define.SoundOpenBox);

		//紙タップ有効
		transform.FindChild("EVENT_STAGE_16_TAP_DUSTPAPER").gameObject.GetComponent<Button>().enabled = true;
	}
}
