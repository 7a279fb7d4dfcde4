/*
 * A four-flame puzzle worked with the lighter item. Start hides the honey object and makes every
 * fire image transparent. Each tap made while the lighter is selected flips one flag in inputOrder
 * and switches the tapped image between transparent and opaque. The tap sound plays only when a
 * flame lights. After every tap the whole pattern is compared with correctList, and the honey is
 * shown only while it matches, so putting a flame out again hides it. No event is fired here.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine.UI;

public class GimmickKitchenRackCakeScript : MonoBehaviour {

    [SerializeField]
    private GameObject _fireGrp;

    [SerializeField]
    private GameObject _honeyObj;

    [SerializeField]
    public List<bool> correctList = new List<bool>{false,true,false,true};
    
    [SerializeField]
    public List<bool> inputOrder = new List<bool>{false,false,false,false};

    [SerializeField]
    public string eventName;

    private EventManager em;

    [SerializeField]
    private string _seTapStr;

    // Use this for initialization
    void Start () {
        em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
        _honeyObj.SetActive( false );
        InitFire();
    }

    private void InitFire() {
        foreach( Transform fire in _fireGrp.transform ) {
            fire.gameObject.GetComponent<Image>().color = new Color( 1, 1, 1, 0 );
        }
    }
	
    /// <summary>
    /// Returns true only when every entry of inputOrder equals correctList at the same index.
    /// </summary>
    private bool JudgeCurrect() {
        bool ret = false;
        int cnt = 0;
        int matchCnt = 0;
        foreach( bool flg in inputOrder ) {
            if ( flg == correctList[cnt] ) matchCnt++;
            cnt++;
        }
        if ( inputOrder.Count == matchCnt ) ret = true;
        else ret = false;
        return ret;
    }

    public void OnTap( GameObject obj ) {
        if ( !GameData.Instance.SetItem.Equals("item_lighter") ) return;

        // Fire objects are named "1" to "4", which map to indexes 0 to 3.
        int idx = int.Parse(obj.name) - 1;
        inputOrder[idx] = !inputOrder[idx];

        // The visual state is read from the image alpha, not from inputOrder. Both start off, so
        // they stay in step as long as only this method changes them.
        if ( obj.GetComponent<Image>().color.a == 0 ) {
            obj.GetComponent<Image>().color = new Color( 1, 1, 1, 1 );
            if ( !System.String.IsNullOrEmpty( _seTapStr ) ) SoundManager.Instance.PlaySE( _seTapStr );
        }
        else obj.GetComponent<Image>().color = new Color( 1, 1, 1, 0 );        
        
        if ( JudgeCurrect() ) {
            _honeyObj.SetActive( true );
        } else {
            _honeyObj.SetActive( false );
        }
    }

}
