/*
 * Scrubbing a stain with the sponge. Tapping the faucet turns the running water and its sound on
 * or off. Tapping the water while the sponge is selected wets the sponge. Each tap on the stain
 * with a wet sponge lowers the stain's alpha by 0.5 and dries the sponge again, so the sponge must
 * be wetted again between rubs. Once the alpha is 0.1 or lower, the stain hides and another object
 * appears. Half a second later the event fires, and this object is destroyed if the event is
 * accepted.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;
using UnityEngine.UI;

public class GimmickKitchenSpongeScript : MonoBehaviour {

    [SerializeField]
    public GameObject tapObj;

    public int rubCnt;

    [SerializeField]
    private GameObject _waterObj;

    [SerializeField]
    private GameObject _stainObj;

    [SerializeField]
    private GameObject _japanObj;

    [SerializeField]
    private bool _waterSts;

    // スポンジに水を含んでいるか
    [SerializeField]
    private bool _wetSts;

    [SerializeField]
    public string eventName;

    private EventManager em;

    // Use this for initialization
    void Start () {
        em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
    }

    public void OnTapStain() {
        if ( !GameData.Instance.SetItem.Equals("item_sponge") ) return;
        // Each rub needs a wet sponge, and the rub below uses up the wetness.
        if ( !_wetSts ) return;

        float alpha = _stainObj.GetComponent<Image>().color.a;
        // Starting from alpha 1, the first rub gives 0.5 and the second gives 0.0, so two rubs
        // clear the stain. The colour's RGB is also reset to white.
        _stainObj.GetComponent<Image>().color = new Color( 1, 1, 1, alpha - 0.5f );
        rubCnt++;
        
        SoundManager.Instance.PlaySE( define.SoundSponge );

        _wetSts = false;                

        if ( 0.1f >= _stainObj.GetComponent<Image>().color.a ) {
            _stainObj.SetActive( false );
            _japanObj.SetActive( true );
            Observable.Timer( System.TimeSpan.FromSeconds( 0.5f ) ).Subscribe( _ => {
                ClearStain();
            });            
        }
    }

    public void OnTapFaucet() {
        if ( _waterSts ) {
            _waterObj.SetActive( false );
            _waterSts = false;
            SoundManager.Instance.PlaySE( define.SoundFaucetStop );
        } else {
            SoundManager.Instance.PlaySE( define.SoundFaucetStart );
            _waterObj.SetActive( true );
            _waterSts = true;
        }
    }

    public void OnTapWater() {
        if ( !GameData.Instance.SetItem.Equals("item_sponge") ) return;
        
        // Repeated taps while the sponge is already wet change nothing.
        if ( !_wetSts ) {
            _wetSts = true;
        }
    }

    /// <summary>
    /// Reached from the half-second timer once the stain is gone.
    /// </summary>
    public void ClearStain() {
        if ( em.SetEvent( eventName ) ) {
            em.StartEvent();
            Destroy( this.gameObject );
        }
    }

}
