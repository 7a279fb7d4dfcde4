/*
 * Shows a native video ad in the "tv" view for as long as this object exists. Start finds the ad
 * manager by object name, selects the view and starts playback 0.2 seconds later. OnDestroy hides
 * the view.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class GimmickNativeMovieAdsTvScript : MonoBehaviour {

    [SerializeField]
    private AdfurikunMovieManager amm;

    // Use this for initialization
    void Start () {
        amm = GameObject.Find( "AdfurikunMovieManager" ).gameObject.GetComponent<AdfurikunMovieManager>();
        amm.SetMovieNativeAdView( "tv" );
        Observable.Timer( System.TimeSpan.FromSeconds( 0.2f ) ).Subscribe( _ => {
            amm.PlayMovieNativeAdView();
        });
	}

    void OnDestroy() {
        amm.HideMovieNativeAdView();
    }
}
