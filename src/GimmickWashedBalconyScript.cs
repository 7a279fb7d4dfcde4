/*
 * Each tap moves the next numbered piece of clothing from clothesGrp to kagoGrp by hiding one
 * child and showing the same-numbered one. The fifth tap sets FLG_STAGE29_WATCH_WASHED_SHIRT if it
 * is unset, hides the tap object and plays _seTapStr if it is given.
 */
using UnityEngine;

/// ベランダタップ
public class GimmickWashedBalconyScript : MonoBehaviour
{
	[SerializeField]
	public GameObject kagoGrp;
	[SerializeField]
	public GameObject clothesGrp;
	[SerializeField]
	public GameObject tapObj;

	public int clothCnt = 0;

	// ベランダタップSE
	[SerializeField]
	private string _seTapStr = null;

	// Use this for initialization
	void Start()
	{
		
	}

	public void OnTap()
	{
		clothCnt++;
		// Children must be named "1" to "5": the first tap uses "1", because clothCnt is
		// incremented before the lookup.
		clothesGrp.transform.FindChild(clothCnt.ToString()).gameObject.SetActive(false);
		kagoGrp.transform.FindChild(clothCnt.ToString()).gameObject.SetActive(true);

		// Only the exact count 5 continues, so taps one to four just move clothes.
		if(clothCnt!=5) {
			return;
		}

		//フラグセット
		if(!GameData.Instance.GetEventFlg("FLG_STAGE29_WATCH_WASHED_SHIRT")) {
			GameData.Instance.SetEventFlg("FLG_STAGE29_WATCH_WASHED_SHIRT");
		}
		//タップオブジェクトをオフに
		tapObj.SetActive(false);
		if (!string.IsNullOrEmpty(_seTapStr)) {
			SoundManager.Instance.PlaySE(_seTapStr);
		}
	}
}
