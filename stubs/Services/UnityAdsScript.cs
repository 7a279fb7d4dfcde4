// Stand-in of the Unity Ads video service on "UnityAds": the video it would show is printed.
using UnityEngine;

public class UnityAdsScript : MonoBehaviour
{
	public void ShowRewardVideo() { Debug.Log("[ads] UnityAds reward video"); }
}
