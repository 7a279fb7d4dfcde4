/*
 * Shows the juice object while the stage flag for drinking from the shaker is unset, and hides it
 * once the flag is set. The shaker script calls InitJuice again after it sets that flag, so the
 * display updates without reloading the scene.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class GimmickKitchenShakerMngScript : MonoBehaviour {

    [SerializeField]
    private GameObject _juiceObj;

    // Use this for initialization
    void Start () {
        InitJuice();
    }

    public void InitJuice() {
        if ( GameData.Instance.GetEventFlg( "FLG_STAGE27_DRINK_SHAKER" ) ) {
            _juiceObj.SetActive( false );
        } else {
            _juiceObj.SetActive( true );
        }
    }
}
