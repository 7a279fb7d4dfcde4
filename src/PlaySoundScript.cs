/*
 * PlaySE plays the named effect and then stops both the room BGM and the regular BGM. StopRoomBGM
 * stops both without playing a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaySoundScript : MonoBehaviour
{
	/// <summary>
	/// 効果音の再生
	/// </summary>
	private void PlaySE(string seName)
	{
		SoundManager.Instance.PlaySE (seName, 1.0f);
		Debug.Log ("Stop BGM");
		SoundManager.Instance.StopRoomBGM ();
		SoundManager.Instance.StopBGM ();
	}

	/// <summary>
	/// BGMの停止
	/// </summary>
	private void StopRoomBGM()
	{
		Debug.Log ("Stop BGM");
		SoundManager.Instance.StopRoomBGM ();
		SoundManager.Instance.StopBGM ();
	}
}
