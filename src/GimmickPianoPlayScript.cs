/*
 * A piano melody puzzle. Start makes every key image transparent. Each key tap records the key
 * number from the object's name, plays its press animation from the start, and plays the note
 * sound at index number - 1. When as many notes have been recorded as correctList holds, the
 * sequence is compared. A full match fires the event and destroys this object if the event is
 * accepted, while a mismatch clears the input so the player starts over.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine.UI;

public class GimmickPianoPlayScript : MonoBehaviour {

    [SerializeField]
    private GameObject _dummy;

    [SerializeField]
    private GameObject _autoBtn;

    [SerializeField]
    private GameObject _keyGroup;
    private int tapCnt;


    [SerializeField]
    public string eventName;

    private EventManager em;

    [SerializeField]
    public List<int> correctList = new List<int>();
    
    [SerializeField]
    public List<int> inputOrder = new List<int>();

    [SerializeField]
    public List<string> _noteSeStr = new List<string>();

    // Use this for initialization
    void Start () {
        em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
        foreach( Transform key in _keyGroup.transform ) {
            key.gameObject.GetComponent<Image>().color = new Color( 1, 1, 1, 0 );
        }
    }

    /// <summary>
    /// Only called once the counts are equal. On a mismatch it clears inputOrder, so the next tap
    /// becomes the first note again.
    /// </summary>
    private bool JudgeCurrect() {
        bool ret = false;
        int cnt = 0;
        int matchCnt = 0;
        foreach( int idx in inputOrder ) {
            if ( idx == correctList[cnt] ) matchCnt++;
            cnt++;
        }
        if ( inputOrder.Count == matchCnt ) ret = true;
        else {
            ret = false;
            inputOrder.Clear();
        }
        Debug.Log( "ret:" + ret );
        return ret;
    }

    public void OnTapKey( GameObject obj ) {
        // A key named "5" adds 5 to the list and plays _noteSeStr[4].
        inputOrder.Add( int.Parse(obj.name) );
        tapCnt++;
        obj.GetComponent<Animator>().enabled = true;
        obj.GetComponent<Animator>().Play( 0, 0, 0 );
        SoundManager.Instance.PlaySE( _noteSeStr[int.Parse(obj.name) - 1] );
        // With three correct notes, the first two taps return here and the third tap decides.
        // Playing 1,3,2 against 1,2,3 clears the list.
        if ( inputOrder.Count != correctList.Count ) return;
        if ( JudgeCurrect() ) {
            if ( em.SetEvent( eventName ) ) {
                em.StartEvent();
                Destroy( this.gameObject );
            }
        }
    }
}
