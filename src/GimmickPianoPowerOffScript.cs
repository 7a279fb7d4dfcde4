/*
 * Opening a piano to reach its power switch. Tapping the lid moves it to a fixed position, turns
 * off its button and shows the screws. Each screw tapped while the driver item is selected hides,
 * and after the fourth screw the inner lid hides. The switch fires the event and destroys this
 * object if the event is accepted.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;
using UnityEngine.UI;

public class GimmickPianoPowerOffScript : MonoBehaviour {

    [SerializeField]
    private GameObject _lid;

    [SerializeField]
    private GameObject _insideLid;

    [SerializeField]
    private GameObject _nejiGroup;

    [SerializeField]
    private GameObject _switch;

    private int unlockCnt;

    [SerializeField]
    public string eventName;

    private EventManager em;

    // Use this for initialization
    void Start () {
        em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
    }
    
    public void OnTapNeji( GameObject obj ) {
        if ( !GameData.Instance.SetItem.Equals("item_driver") ) return;
        SoundManager.Instance.PlaySE( define.SoundMenuCommon );
        obj.SetActive( false );
        // Each screw hides itself when tapped, which keeps it from being counted twice. The inner
        // lid opens at exactly four.
        unlockCnt++;
        if ( unlockCnt == 4 ) {
            _insideLid.SetActive( false );
        }
    }

    public void OnTapLid() {
        _lid.transform.localPosition = new Vector3( 60, 260, 0 );
        _lid.GetComponent<Button>().enabled = false;
        SoundManager.Instance.PlaySE( define.SoundOpenBox );
        _nejiGroup.SetActive( true );
    }

    public void OnSwitch() {
        if ( em.SetEvent( eventName ) ) {
            em.StartEvent();
            Destroy( this.gameObject );
        }
    }
}
