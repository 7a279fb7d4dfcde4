/*
 * A digit lock that is checked only when the player commits. Each tap on a position moves that
 * position's digit up through 0–9, wrapping after 9, and shows the matching sprite from the number
 * atlas. The commit tap compares every entered digit with correctList. On a match, _dummy is
 * switched on and, half a second later, the EventManager found in Start is asked to set and start
 * eventName. On a mismatch, the first two positions go back to 0. inputOrder must already hold one
 * entry per button, because OnTap indexes it directly.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// (タブレット)棚解錠数字
/// </summary>
public class GimmickShelfTabletNumScript : MonoBehaviour {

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
        // The manager is looked up by the scene object name "Manager"; the delayed clear in
        // OnCommitTap depends on it.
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

        // Positions are compared pairwise, so correctList needs at least as many entries as
        // inputOrder. For input [3,7] against [3,5], correctCnt ends at 1 and the count is 2, so
        // the result is false. An empty inputOrder gives 0 == 0, which is true.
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
        SoundManager.Instance.PlaySE( define.SoundInputPc, 1.0f );

        int dst = 0;
        // The digit wraps, so successive taps give 8 → 9 → 0 → 1.
        if( this.inputOrder[order] == 9 ) {
            dst = 0;
        }
        else {
            dst = this.inputOrder[order] + 1;
        }

        this.inputOrder[order] = dst;

        string numPath = dst.ToString();
        // The child path uses the 1-based button number: order 0 finds "BTN_1/Image".
        GameObject btn = this.gameObject.transform.FindChild( "BTN_" + ( order + 1 ).ToString() + "/Image" ).gameObject;
        // The sprite name ends in the new digit, for example "num_02_7" after reaching 7.
        SetAtlasSprite.SetSprite( btn,"UI/NumberAtlas_1",  "num_02_" + numPath );
    }

    /// <summary>
    /// 決定ボタン
    /// </summary>
    public void OnCommitTap ()
    {
        SoundManager.Instance.PlaySE( define.SoundInputPc, 1.0f );

        //正解判定
        if( this.JudgeCurrect() == true ) {
            // _dummy is switched on at once, while ClearNumber waits for the half-second timer.
            this._dummy.SetActive( true );

            //クリア終了
            Observable.Timer( System.TimeSpan.FromSeconds( 0.5f ) ).Subscribe( _ =>
                                   {
                this.ClearNumber( this.eventName );
            } );
        }
        else {

            // The reset touches only BTN_1 and BTN_2 and inputOrder[0] and [1], setting both image
            // and stored digit to 0 so the display and the list agree for those two positions.
            GameObject btn1 = this.gameObject.transform.FindChild( "BTN_1/Image" ).gameObject;
            SetAtlasSprite.SetSprite( btn1,"UI/NumberAtlas_1",  "num_02_0" );

            GameObject btn2 = this.gameObject.transform.FindChild( "BTN_2/Image" ).gameObject;
            SetAtlasSprite.SetSprite( btn2,"UI/NumberAtlas_1",  "num_02_0" );

            this.inputOrder[0] = 0;
            this.inputOrder[1] = 0;
        }




    }


    /// <summary>
    /// The object is destroyed only when SetEvent returns true; otherwise it stays in place and can
    /// be committed again.
    /// </summary>
    public void ClearNumber ( string n )
    {
        if( this.em.SetEvent( n ) == true ) {
            this.em.StartEvent();
            GameObject.Destroy( this.gameObject );
        }
    }

}
