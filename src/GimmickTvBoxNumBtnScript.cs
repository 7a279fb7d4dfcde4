/*
 * A digit lock judged after every tap, with no commit button and no reset. Each tap moves that
 * position's digit up through 0–9 with wraparound and swaps the "Num" child's sprite. A full match
 * activates _dummy, plays the unlock sound, and after half a second sets and starts eventName,
 * destroying this object if SetEvent succeeds. inputOrder must be pre-sized to the number of
 * buttons.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// TVボックス数字ボタン
/// </summary>
public class GimmickTvBoxNumBtnScript : MonoBehaviour {

    [SerializeField] private GameObject _dummy;

    /// <summary>
    /// 正解の並び(アタッチしていく)
    /// </summary>
    [SerializeField] public List<int> correctList = new List<int>();

    /// <summary>
    /// ユーザーの選択並び
    /// </summary>
    [SerializeField] public List<int> inputOrder = new List<int>();

    [SerializeField] public string eventName;
    private EventManager em;

    private void Start ()
    {
        this.em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
    }

    /// <summary>
    /// 正解判定
    /// </summary>
    /// <returns>The currect.</returns>
    private bool JudgeCurrect ()
    {
        bool ret = false;
        int seachIndex = 0;
        int correctCnt = 0;

        // For input [1,4,2] against [1,4,2], correctCnt reaches 3, equal to the count, so the lock
        // opens.
        foreach( int i in this.inputOrder ) {

            if( i == this.correctList[seachIndex] ) {
                correctCnt++;
            }
            seachIndex++;
        }

        //すべての要素で正解しているか
        if( this.inputOrder.Count == correctCnt ) {
            ret = true;
        }
        else {
            ret = false;
        }
        return ret;
    }

        /// <summary>
        /// タップ操作
        /// </summary>
        /// <param name="order">入力順</param>
    public void OnTap ( int order )
    {
        SoundManager.Instance.PlaySE( define.SoundSwitch, 1.0f );

        int dst = 0;
        // The digit wraps, so 9 followed by a tap shows 0.
        if( this.inputOrder[order] == 9 ) {
            dst = 0;
        }
        else {
            dst = this.inputOrder[order] + 1;
        }

        this.inputOrder[order] = dst;

        string numPath = dst.ToString();
        // order 1 finds "BTN_2/Num" and, at digit 5, shows "num_01_5".
        GameObject btn = this.gameObject.transform.FindChild( "BTN_" + ( order + 1 ).ToString() + "/Num" ).gameObject;
        SetAtlasSprite.SetSprite( btn,"UI/NumberAtlas_1",  "num_01_" + numPath );

        //正解判定
        if( this.JudgeCurrect() == true ) {
            // Tapping stays possible during the wait, and each further matching tap schedules
            // another clear.
            this._dummy.SetActive( true );
            SoundManager.Instance.PlaySE( define.SoundKeyUnlock, 1.0f );
            //クリア終了
            Observable.Timer( System.TimeSpan.FromSeconds( 0.5f ) ).Subscribe( _ =>
                                   {
                this.ClearNumber();
            } );
        }


    }

    public void ClearNumber ()
    {
        if( this.em.SetEvent( this.eventName ) == true ) {
            this.em.StartEvent();
            GameObject.Destroy( this.gameObject );
        }
    }

}
