/*
 * A microwave with a door and a power button. Tapping the door swaps between the open and closed
 * objects. Power starts the event only when the door is closed, the oven has not been powered yet,
 * and the stage flag for using the microwave is unset. Once powered, _isPower locks both the door
 * and the button for the life of this object.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class GimmickKitchenRackMicrowaveScript : MonoBehaviour {

    [SerializeField]
    private GameObject _closeObj;
    
    [SerializeField]
    private GameObject _openObj;
    
    [SerializeField]
    private GameObject _tapObj;

    [SerializeField]
    private GameObject _startText;

    private bool _isPower;

    [SerializeField]
    public string eventName;

    private EventManager em;

    // Use this for initialization
    void Start () {
        em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
    }
    
    public void OnTapMalti() {
        if ( _isPower ) return;
        SoundManager.Instance.PlaySE( define.SoundDoor );
        if ( _openObj.activeSelf ) {
            _openObj.SetActive( false );
            _closeObj.SetActive( true );
        } else {
            _openObj.SetActive( true );
            _closeObj.SetActive( false );
        }
    }

    public void OnTapPower() {
        // The door must be closed, meaning the closed object is the one showing.
        if ( _openObj.activeSelf ) return;
        if ( _isPower ) return;
        if ( GameData.Instance.GetEventFlg( "FLG_STAGE40_RACK_USE_MICROWAVE" ) ) return;

        // This is set before the event call, so a second tap cannot start the event again, even if
        // SetEvent refuses.
        _isPower = true;

        _startText.SetActive( true );

        if ( em.SetEvent( eventName ) ) {
            em.StartEvent();
        }
    }
}
