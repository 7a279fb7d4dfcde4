// Stand-in of the analytics service (the Google Analytics wrapper on "GAv3"): each hit it would send is
// printed instead.
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	public void SendScene(string scene) { Debug.Log("[analytics] scene " + scene); }
	public void SendAdsPlay(string place) { Debug.Log("[analytics] ads play " + place); }
	public void SendMagatamaEvent(string value) { Debug.Log("[analytics] magatama " + value); }
}
