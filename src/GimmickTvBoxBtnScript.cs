/*
 * A three-button colour lock. Each tap on a position moves its colour name along white → red →
 * blue → yellow → green → purple → white and tints child "BTN_n" from colorMap. The whole row is
 * judged after every tap. On a match, the unlock sound plays, all three Button components are
 * disabled, and half a second later the EventManager sets and starts eventName; the object is
 * destroyed only if SetEvent succeeds. Every position starts at white.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// TVボックスボタン
/// </summary>
public class GimmickTvBoxBtnScript : MonoBehaviour {

    /// <summary>
    /// 左ボタン
    /// </summary>
    [SerializeField] private GameObject _leftBtn;

    /// <summary>
    /// 真ん中ボタン
    /// </summary>
    [SerializeField] private GameObject _centerBtn;

    /// <summary>
    /// 右ボタン
    /// </summary>
    [SerializeField] private GameObject _rightBtn;


    /// <summary>
    /// The keys must cover every name the tap cycle can produce, or the lookup in OnTap throws.
    /// </summary>
    public readonly Dictionary<string,Color> colorMap = new Dictionary<string,Color>()
    {
        {"red",new Color(255f/255f, 137f/255f, 114f/255f) },
        {"blue",new Color(78f/255f, 188f/255f, 220f/255f) },
        {"yellow",new Color(255f/255f, 249f/255f, 105f/255f) },
        {"green",new Color(75f/255f, 214f/255f, 81f/255f) },
        {"purple",new Color(160f/255f, 75f/255f, 214f/255f) },
        {"white",new Color(1,1,1) }
    };

    /// <summary>
    /// 正解の並び(アタッチしていく)
    /// </summary>
    [SerializeField] private List<string> correctList = new List<string>()
    {
        "yellow",
        "green",
        "blue"
    };

    /// <summary>
    /// ユーザーの選択並び
    /// </summary>
    [SerializeField] private List<string> inputOrder = new List<string>()
    {
        "white",
        "white",
        "white"
    };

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
        // Comparison is exact string equality, position by position, and correctList must be at
        // least as long as inputOrder.
        bool ret = false;
        int seachIndex = 0;
        int correctCnt = 0;

        foreach( string i in this.inputOrder ) {

            if(  this.correctList[seachIndex].Equals( i ) ) {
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
        Debug.Log("index :" + order);

        // If the stored name is outside the cycle, nextDst stays empty and the colorMap lookup
        // throws KeyNotFoundException.
        string nextDst = string.Empty;

        // From white, the default targets take 3 taps for yellow (red, blue, yellow), 4 for green
        // and 2 for blue.
        if(this.inputOrder[order].Equals("white")) {
            nextDst = "red";
        }
        else if( this.inputOrder[order].Equals( "red" ) ) {
            nextDst = "blue";
        }
        else if( this.inputOrder[order].Equals( "blue" ) ) {
            nextDst = "yellow";
        }
        else if( this.inputOrder[order].Equals( "yellow" ) ) {
            nextDst = "green";
        }
        else if( this.inputOrder[order].Equals( "green" ) ) {
            nextDst = "purple";
        }
        else if( this.inputOrder[order].Equals( "purple" ) ) {
            nextDst = "white";
        }

        this.inputOrder[order] =nextDst;

        //色変更
        SoundManager.Instance.PlaySE( define.SoundSwitch, 1.0f );
        Color c = this.colorMap[nextDst];
        // order 0 tints "BTN_1", order 2 tints "BTN_3".
        GameObject btn = this.gameObject.transform.FindChild( "BTN_"+(order+1).ToString() ).gameObject;
        btn.GetComponent<Image>().color = c;

        //正解判定
        if( this.JudgeCurrect() == true ) {
            SoundManager.Instance.PlaySE( define.SoundKeyUnlock, 1.0f );
    

            // Disabling only the Button components leaves the buttons visible but stops further
            // taps from rescheduling the clear.
            this._leftBtn.GetComponent<Button>().enabled = false;
            this._centerBtn.GetComponent<Button>().enabled = false;
            this._rightBtn.GetComponent<Button>().enabled = false;

            //クリア終了
            Observable.Timer( System.TimeSpan.FromSeconds( 0.5f ) ).Subscribe( _ =>
                                   {
                this.ClearNumber();
            } );
        }
    }


    /// <summary>
    /// On a failed SetEvent the object survives with its buttons still disabled.
    /// </summary>
    public void ClearNumber ()
    {
        if( this.em.SetEvent( this.eventName ) == true ) {
            this.em.StartEvent();
            GameObject.Destroy( this.gameObject );
        }
    }
}
