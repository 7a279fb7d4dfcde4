/*
 * A screw-removal lid. With "item_spanner" selected, each screw tap hides that screw and counts
 * it. Lid taps are ignored until exactly four screws have been counted. Then the lid is hidden and
 * eventName is set and started, destroying this object only if SetEvent returns true.
 */
using UnityEngine;

/// <summary>
/// TVボックス色付け
/// </summary>
public class GimmickTvBoxColorScript : MonoBehaviour {

    /// <summary>
    /// フタ
    /// </summary>
    [SerializeField]
    private GameObject _lid;

    /// <summary>
    /// ねじ郡
    /// </summary>
    [SerializeField] private GameObject _nejiGroup;


    /// <summary>
    /// ねじつまみ終わった数
    /// </summary>
    private int unlockCnt = 0;

    [SerializeField] public string eventName;
    private EventManager em;

    private void Start ()
    {
        this.em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
    }

    public void OnTapNeji( GameObject obj )
    {
        if( !GameData.Instance.SetItem.Equals( "item_spanner" ) ) { return; }

        SoundManager.Instance.PlaySE( define.SoundNeji, 1.0f );
        // Hiding the screw stops it being tapped again, so the count rises once per screw.
        obj.SetActive( false );
        this.unlockCnt++;
    }

    public void OnTapLid()
    {
        //ネジをすべてつまんだら完了
        if(this.unlockCnt != 4) { return; }

        this._lid.SetActive( false );

        if( this.em.SetEvent( this.eventName ) == true ) {
            this.em.StartEvent();
            GameObject.Destroy( this.gameObject );
        }
    }

}
