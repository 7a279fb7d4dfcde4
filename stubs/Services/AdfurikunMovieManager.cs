// Stand-in of the ADFURIKUN movie-ad service on "AdfurikunMovieManager": native and interstitial videos are
// printed; a reward video "plays" for movieSeconds of game time and then gives its reward where the game
// waits for it: the hint selected in the open HintPop is released and the list redrawn.
using System;
using UniRx;
using UnityEngine;

public class AdfurikunMovieManager : MonoBehaviour
{
	/// <summary>Whether a reward video is ready to play.</summary>
	public bool isPreparedReward = true;
	public float movieSeconds = 1f;

	public void LoadMovieNativeAdView() { Debug.Log("[ads] native video loaded"); }
	public void SetMovieNativeAdView(string place) { Debug.Log("[ads] native video set " + place); }
	public void PlayMovieNativeAdView() { Debug.Log("[ads] native video play"); }
	public void HideMovieNativeAdView() { Debug.Log("[ads] native video hide"); }
	public void PlayAdfurikunMovieInterstitial() { Debug.Log("[ads] interstitial video"); }
	public bool IsPreparedMovieReward() { return isPreparedReward; }

	public void PlayAdfurikunMovieReward(int idx)
	{
		Debug.Log("[ads] reward video " + idx);
		Observable.Timer(TimeSpan.FromSeconds(movieSeconds)).Subscribe(_ => {
			GameObject pop = GameObject.Find("UICanvas/HintPop");
			if (pop == null) return;
			HintScript hint = pop.GetComponent<HintScript>();
			GameData.Instance.SetHintRelease(hint.GetSelectNo());
			hint.DisplayHint();
		});
	}
}
