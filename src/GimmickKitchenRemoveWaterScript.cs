/*
 * Bailing water out of a tub with the sponge. Tapping the tub soaks the sponge and lowers the
 * water by one level. Tapping the sink wrings the sponge out, and that must happen before the next
 * tub tap counts. On the third soak, a dummy object is shown. Half a second later the event fires,
 * and this object is destroyed if the event is accepted.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class GimmickKitchenRemoveWaterScript : MonoBehaviour {

    [SerializeField]
    public GameObject dummy;

    public int tapCnt;

    [SerializeField]
    private GameObject _waterGrp;

    [SerializeField]
    private GameObject _sinkObj;

    [SerializeField]
    private bool _wetSts;

    [SerializeField]
    public string eventName;

    private EventManager em;

    // Use this for initialization
    void Start () {
        em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
    }

    public void OnTapOke() {
        if ( !GameData.Instance.SetItem.Equals("item_sponge") ) return;

        // A wet sponge takes no more water, so the tub ignores taps until OnTapSink clears
        // _wetSts.
        if ( _wetSts ) return;
        tapCnt++;
        _wetSts = true;
        if ( tapCnt == 3 ) {
            dummy.SetActive( true );
            Observable.Timer( System.TimeSpan.FromSeconds( 0.5f ) ).Subscribe( _ => {
                ClearAction();
            });            
        } else {
            // Hides every water-level child and then shows the child named tapCnt + 1. After the
            // first soak child "2" is shown, and after the second soak child "3" is shown.
            foreach( Transform t in _waterGrp.transform ) {
                t.gameObject.SetActive( false );
            }
            _waterGrp.transform.FindChild( (tapCnt + 1).ToString() ).gameObject.SetActive( true );
        }
    }

    public void OnTapSink() {
        if ( !GameData.Instance.SetItem.Equals("item_sponge") ) return;

        if ( _wetSts ) {
            _sinkObj.SetActive( true );
            // The animator is enabled and played from time 0, so the fade restarts on every wring.
            _sinkObj.GetComponent<Animator>().enabled = true;
            _sinkObj.GetComponent<Animator>().Play( "Anim_fadeout_water",0, 0 );
            SoundManager.Instance.PlaySE( define.SoundDropWater );
            _wetSts = false;
        }
    }

    /// <summary>
    /// Reached from the half-second timer after the third soak.
    /// </summary>
    public void ClearAction() {
        if ( em.SetEvent( eventName ) ) {
            em.StartEvent();
            Destroy( this.gameObject );
        }
    }
}
