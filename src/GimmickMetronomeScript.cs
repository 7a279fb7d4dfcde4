/*
 * A metronome puzzle. The animator is frozen in Start, and each tap alternately runs or stops it
 * by setting its speed to 1 or 0. When it stops, the needle's z angle is read. If the needle is
 * within 3 degrees of upright, the start button hides and the event fires, and this object is
 * destroyed if the event is accepted. A coroutine ticks every second and plays the metronome sound
 * only while the needle moves.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UniRx;

public class GimmickMetronomeScript : MonoBehaviour {

    [SerializeField]
    private GameObject _startBtn;

    [SerializeField]
    private GameObject _needle;

    [SerializeField]
    private bool _isMove;

    [SerializeField]
    public string eventName;

    private EventManager em;
    private Animator _anim;

    // Use this for initialization
    void Start () {
        em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
        _anim = this.GetComponent<Animator>();
        _anim.speed = 0; // アニメを止める
        // Started by name with a 1-second interval. It loops until this object is destroyed.
        StartCoroutine( "CoroutineSePlay", 1f);
    }

    public void OnTap() {
        if ( !_isMove ) { // はりを動かす
            _isMove = true;
            _anim.speed = 1;
        } else { // はりを止める
            _isMove = false;
            _anim.speed = 0;
            float rot = _needle.transform.localEulerAngles.z;
            Debug.Log( "rot z:" + rot );
            // localEulerAngles reports angles from 0 to 360, so a needle tilted 2 degrees to one
            // side reads about 358. The second range catches that side, because negative values do
            // not occur.
            if ( rot >= -3 && rot <= 3 || rot >= 357 && rot <= 360 ) {
                _startBtn.SetActive( false );
                // If SetEvent refuses, the button stays hidden and the object remains, and another
                // tap sets the needle moving again.
                if ( em.SetEvent( eventName ) ) {
                    em.StartEvent();
                    Destroy( this.gameObject );
                }
            }
        }
    }

    IEnumerator CoroutineSePlay( float t ) {
        while( true ) {
            yield return new WaitForSeconds(t);
            if ( _isMove ) SoundManager.Instance.PlaySE( define.SoundMetronome );
        }
    }
}
