/*
 * A ring-toss ordering puzzle. Each tap on a numbered key appends that number to inputOrder, hides
 * the key, and colours the next ring with the key's colour. Rings are children of _wanage whose
 * names are their 1-based slot numbers. Once as many keys have been tapped as correctList holds,
 * the order is judged and _dummy is switched on. Half a second later, a correct order hands
 * eventName to the EventManager; a wrong one runs ResetWanage for a fresh attempt. Key and ring
 * names must parse as integers, and key names must also be keys of colorMap.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 棚輪投げ
/// </summary>
public class GimmickShelfWanageScript : MonoBehaviour {

    [SerializeField] private GameObject _dummy;

    /// <summary>
    /// キーグループ親
    /// </summary>
    [SerializeField] private GameObject _keyGroup;


    /// <summary>
    /// わなげ親
    /// </summary>
    [SerializeField] private GameObject _wanage;

    /// <summary>
    /// 正解の並び(アタッチしていく)
    /// </summary>
    [SerializeField] public List<int> correctList = new List<int>();

    /// <summary>
    /// ユーザーの選択並び
    /// </summary>
    [SerializeField] public List<int> inputOrder = new List<int>();

    private int tapCnt = 0;


    [SerializeField] public string eventName;
    private EventManager em;

    [SerializeField] private string _seTapStr;

    /// <summary>
    /// The keys are the tapped key objects' names, "1" to "4", not ring slots.
    /// </summary>
    public readonly Dictionary<string,Color> colorMap = new Dictionary<string,Color>()
    {
        {"1",new Color(0.1764706f, 0.6784314f ,0.3254902f) }, //緑
        {"2",new Color(0.9490196f, 0.23529412f, 0.2784314f) },//赤
        {"3",new Color(1f, 0.9607843f, 0.3254902f) },//黄色
        {"4",new Color(0.2784314f,0.44313726f,0.78431374f) }//青
    };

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
            // Emptying the list on failure lets the next attempt count again from 1, which is how
            // OnTap picks the ring to colour.
            this.inputOrder.Clear();
        }
        Debug.Log( "ret:" + ret );
        return ret;
    }

    /// <summary>
    /// 輪投げリセット
    /// </summary>
    private void ResetWanage()
    {
        // Rings are hidden by turning off their Image, not their GameObject, so OnTap's loop over
        // _wanage still finds them.
        foreach( Transform go in this._wanage.transform ) {
            go.gameObject.GetComponent<Image>().enabled= false;
        }

        foreach( Transform go in this._keyGroup.transform ) {
            go.gameObject.SetActive( true );
        }
        // This undoes the _dummy activation that OnTap made before scheduling this reset.
        this._dummy.SetActive( false );

    }







    /// <summary>
    /// タップ操作
    /// </summary>
    /// <param name="obj">タップしたオブジェクト</param>
    public void OnTap ( GameObject obj )
    {
     
        // int.Parse throws FormatException if the tapped object's name is not a number.
        this.inputOrder.Add( int.Parse(obj.name) );

        // Only the first key child with the same name is hidden, so each key can be tapped once
        // per attempt.
        foreach( Transform go in this._keyGroup.transform ) {

            if( go.gameObject.name.Equals( obj.name ) == true ) {
                go.gameObject.SetActive( false );
                break;
            }
        }





        //輪に色を付ける
        foreach( Transform go in this._wanage.transform ) {

            // The ring whose name equals the new list length is coloured, so the third tap colours
            // ring "3".
            if( int.Parse(go.gameObject.name) == this.inputOrder.Count) {
                go.gameObject.GetComponent<Image>().enabled = true;

                // Looking up a key name outside "1" to "4" throws KeyNotFoundException.
                Color c = this.colorMap[obj.name];
                go.gameObject.GetComponent<Image>().color = c;
                break;
            }
        }


        if( string.IsNullOrEmpty( this._seTapStr ) == false ) {
            SoundManager.Instance.PlaySE( this._seTapStr, 1.0f );
        }
        this.tapCnt++;

        //最後まで操作していない場合は判定しない
        if( this.inputOrder.Count != this.correctList.Count ) {
            return;
        }

        //正解判定
        if( this.JudgeCurrect() == true ) {
            this._dummy.SetActive( true );
            //クリア終了
            Observable.Timer( System.TimeSpan.FromSeconds( 0.5f ) ).Subscribe( _ =>
                                                                           {
                this.ClearNumber();
            } );
        }
        else {
            // _dummy is on during the wait in the failure path too; ResetWanage switches it off.
            this._dummy.SetActive( true );
            Observable.Timer( System.TimeSpan.FromSeconds( 0.5f ) ).Subscribe( _ =>
                                                {
                this.ResetWanage();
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
