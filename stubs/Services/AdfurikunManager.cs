// Stand-in of the ADFURIKUN interstitial service on "AdfurikunUtility": the ad it would show is printed.
using UnityEngine;

public class AdfurikunManager : MonoBehaviour
{
	public void ShowAdfurikunIntersAd(int index, string id) { Debug.Log("[ads] interstitial " + index); }
}
