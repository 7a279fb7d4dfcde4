/*
 * The same three-button colour lock with a darker palette. Positions start at red instead of
 * white, so the default targets need fewer taps. Taps cycle the colour name, tint child "BTN_n",
 * and judge all three positions after every tap. A match plays the unlock sound, disables the
 * three Buttons, and after half a second sets and starts eventName, destroying this object if
 * SetEvent succeeds.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// TVボックスボタン色合わせ
/// </summary>
public class GimmickTvBoxColorSelectScript : MonoBehaviour {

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
    /// The palette differs from the other colour lock, but the keys match the same cycle names.
    /// </summary>
    public readonly Dictionary<string,Color> colorMap = new Dictionary<string,Color>()
    {
        {"red",new Color(242f/255f,60f/255f,71f/255f) },
        {"blue",new Color(71f/255f, 113f/255f, 200f/255f) },
        {"yellow",new Color(255f/255f, 245f/255f, 83f/255f) },
        {"green",new Color(45f/255f, 173f/255f, 83f/255f) },
        {"purple",new Color(149f/255f, 85f/255f, 189f/255f) },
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
        "red",
        "red",
        "red"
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
        // The default red, red, red does not match, so nothing clears before the first tap.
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

        string nextDst = string.Empty;

        // From red, the default targets take 2 taps for yellow (blue, yellow), 3 for green and 1
        // for blue.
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
        // The child name is 1-based: order 1 tints "BTN_2".
        GameObject btn = this.gameObject.transform.FindChild( "BTN_"+(order+1).ToString() ).gameObject;
        btn.GetComponent<Image>().color = c;

        //正解判定
        if( this.JudgeCurrect() == true ) {
            SoundManager.Instance.PlaySE( define.SoundKeyUnlock, 1.0f );


            // Without this, extra taps after a match could change colours during the half-second
            // wait.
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
    /// Destruction waits for SetEvent to succeed.
    /// </summary>
    public void ClearNumber ()
    {
        if( this.em.SetEvent( this.eventName ) == true ) {
            this.em.StartEvent();
            GameObject.Destroy( this.gameObject );
        }
    }
}
