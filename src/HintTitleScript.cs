/*
 * Drives one entry of the hint list. HintScript.DisplayHint calls DisplayInfo with the hint key
 * and its own GameObject, and this entry then picks its button icon and later routes taps back to
 * that HintScript. A released hint opens its text, and an unreleased one starts a reward movie.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintTitleScript : MonoBehaviour
{
	[SerializeField] private GameObject _rootObj = null;
	[SerializeField] private GameObject btnObj = null;
	[SerializeField] private string no;

	public string No {
		get {return no;}
		set {no = value;}
	}

	/// <summary>
	/// 情報セット
	/// </summary>
	/// <param name="n"></param>
	/// <param name="r"></param>
	public void DisplayInfo(string n, GameObject r)
	{
		no = n;
		_rootObj = r;

		// Cached so that SetHintInfo and the taps act on the entry's "Btn" child, which the prefab
		// must contain under that name.
		btnObj = this.transform.FindChild("Btn").gameObject;

		SetHintInfo();
	}

	/// <summary>
	/// ボタンの設定
	/// </summary>
	public void SetHintInfo()
	{
		// 開放しているかの確認
		if (GameData.Instance.IsHintRelease(no)) {
			SetAtlasSprite.SetSprite(this.btnObj, "UI/MainUIAtlas", "icon_already_hint", false);
			this.btnObj.GetComponent<Button>().enabled = true;
		} else {
			// An unreleased hint can only be opened through a reward movie, so the button stays
			// disabled while no movie is prepared.
			AdfurikunMovieManager amm = GameObject.Find("AdfurikunMovieManager").gameObject.GetComponent<AdfurikunMovieManager>();
			if (amm.IsPreparedMovieReward()) {
				this.btnObj.GetComponent<Button>().enabled = true;
				SetAtlasSprite.SetSprite(this.btnObj, "UI/MainUIAtlas", "icon_movie", false);
			} else {
				this.btnObj.GetComponent<Button>().enabled = false;
				SetAtlasSprite.SetSprite(this.btnObj, "UI/MainUIAtlas", "icon_moive_no", false);
			}
		}
	}

	/// <summary>
	/// ボタンイベント処理
	/// </summary>
	public void OnBtn()
	{
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
		Debug.Log("tap movie start btn no:" + no);

		// ヒント開放済み
		if (GameData.Instance.IsHintRelease(no)) {
			// ヒント表示
			this._rootObj.GetComponent<HintScript>().DisplayHintContents(no);
		} else {
			// マグタマが足りず、動画ボタンを押した場合
			// ヒントNo設定
			this._rootObj.GetComponent<HintScript>().SetSelectNo(no);
			// SetSelectNo has to run first, because OnMovieBtn reports the selected number to
			// analytics.
			this._rootObj.GetComponent<HintScript>().OnMovieBtn(0);
		}
	}
}
