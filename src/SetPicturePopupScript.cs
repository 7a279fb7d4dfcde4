/*
 * Confirmation popup. Each Set or Remove method writes the child "Text" in Japanese when the
 * system language is Japanese and in English otherwise. OnYes and OnNo play the menu sound, pass
 * the answer to func, and destroy the popup, so func must be set before either button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 絵画・額縁の確認ポップアップ。はい/いいえをfuncに返して閉じる
/// </summary>
public class SetPicturePopupScript : MonoBehaviour
{
	public delegate void SelectCallback(bool isYes);
	public SelectCallback func;

	public void SetPicture()
	{
		SetText("絵画を飾りますか？", "Hang the picture?");
	}

	public void SetBigFramePicture(string no)
	{
		SetText(no + "番目に絵画を飾りますか？", "Hang the picture in frame " + no + "?");
	}

	public void RemoeveFrame()
	{
		SetText("額縁を外しますか？", "Take the frame down?");
	}

	public void RemovePicture(string no)
	{
		SetText(no + "番目の絵画を外しますか？", "Take picture " + no + " down?");
	}

	public void OnYes()
	{
		Close(true);
	}

	public void OnNo()
	{
		Close(false);
	}

	private void SetText(string ja, string en)
	{
		transform.FindChild("Text").GetComponent<Text>().text = SystemLanguage.Japanese == Application.systemLanguage ? ja : en;
	}

	private void Close(bool isYes)
	{
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);
		func(isYes);
		Destroy(gameObject);
	}
}
