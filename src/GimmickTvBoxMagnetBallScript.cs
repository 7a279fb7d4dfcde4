/*
 * A box whose balls are emptied with the magnet. A lid tap swaps the closed view for the open one.
 * Start adds the child counts under BTN_1 to BTN_4 "Remove" onto the serialized _clearCnt. With
 * "item_magnet" selected, each ball tap hides the first still-active child under that ball's
 * "Remove" and counts it. Once the removed count reaches _clearCnt, _dummy turns on, the unlock
 * sound plays, and half a second later the EventManager sets and starts eventName.
 */
using UnityEngine;
using UniRx;

/// <summary>
/// TVボックス
/// </summary>
public class GimmickTvBoxMagnetBallScript : MonoBehaviour {

    /// <summary>
    /// 開いたオブジェクト
    /// </summary>
    [SerializeField] private GameObject _openObj;

    /// <summary>
    /// ボタングループオブジェクト
    /// </summary>
    [SerializeField] private GameObject _groupObj;

    /// <summary>
    /// 閉じた方のフタオブジェクト
    /// </summary>
    [SerializeField] private GameObject _closeObj;
    [SerializeField] private GameObject _dummy;

    [SerializeField] public string eventName;

    private EventManager em;

    /// <summary>
    /// フタタップ時再生SE
    /// </summary>
    [SerializeField] private string _seStr = string.Empty;

    /// <summary>
    /// 玉タップ再生SE
    /// </summary>
    [SerializeField] private string _seBallStr = string.Empty;

    [SerializeField] private int _removeCnt = 0;

    [SerializeField] public int _clearCnt = 0;

    private void Start()
    {
        this.em = GameObject.Find( "Manager" ).GetComponent<EventManager>();

        //クリアカウントを設定
        this._clearCnt += this._groupObj.transform.FindChild( "BTN_1/Remove" ).gameObject.transform.childCount;
        // If the Remove groups hold 2, 3, 1 and 2 children and _clearCnt starts at 0, the target
        // becomes 8.
        this._clearCnt += this._groupObj.transform.FindChild( "BTN_2/Remove" ).gameObject.transform.childCount;
        this._clearCnt += this._groupObj.transform.FindChild( "BTN_3/Remove" ).gameObject.transform.childCount;
        this._clearCnt += this._groupObj.transform.FindChild( "BTN_4/Remove" ).gameObject.transform.childCount;
    }

    /// <summary>
    /// フタタップ時
    /// </summary>
    public void OnLidTap ()
    {
        if( string.IsNullOrEmpty( this._seStr ) == false ) {
            SoundManager.Instance.PlaySE( this._seStr, 1.0f );
        }
        this._openObj.SetActive( true );
        this._closeObj.SetActive( false );
    }



    public void OnTapBall( GameObject obj )
    {
        if( !GameData.Instance.SetItem.Equals( "item_magnet" ) ) { return; }

        //オブジェクトにアタッチしている表示されているオブジェクトを消す
        foreach( Transform childObj in obj.transform.FindChild( "Remove" ).gameObject.transform ) {
            // At most one child is removed per tap, and an already-empty ball adds nothing while
            // still reaching the check below.
            if( childObj.gameObject.activeSelf == true ) {
                childObj.gameObject.SetActive( false );
                SoundManager.Instance.PlaySE( this._seBallStr, 1.0f );
                this._removeCnt++;
                break;
            }
        }

        //すべてのオブジェクト削除したらクリア
        if( this._removeCnt >= this._clearCnt ) {
            this._dummy.SetActive( true );
            SoundManager.Instance.PlaySE( define.SoundKeyUnlock, 1.0f );
            // The sound and _dummy respond at once, while the event waits for the timer.
            Observable.Timer( System.TimeSpan.FromSeconds( 0.5f ) ).Subscribe( _ => { this.ClearNumber(); } );
        }

    }

    /// <summary>
    /// クリア演出
    /// </summary>
    public void ClearNumber ()
    {
        if( this.em.SetEvent( this.eventName ) == true ) {
            this.em.StartEvent();
            GameObject.Destroy( this.gameObject );
        }
    }

}
