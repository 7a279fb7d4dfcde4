/*
 * Popup whose buttons either open the title screen's shop or simply close it, each with a sound.
 */
using UnityEngine;

public class NotPurchaseSaveScript : MonoBehaviour {

	public void OnShop()
	{
		SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1.0f);
        GameObject.Find("Manager").GetComponent<TitleManager>().DisplayShop();
        Destroy(this.gameObject);

	}

	public void OnNo()
	{
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
		Destroy(this.gameObject);
	}
}
