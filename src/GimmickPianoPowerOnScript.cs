/*
 * Plays a power-on sequence. OnSwitch shows an overlay layer, sets the animator bool "status",
 * plays the first note and starts a coroutine that plays the next note every second while the
 * layer is visible. FinishAnim hides the layer, clears the bool and stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;

public class GimmickPianoPowerOnScript : MonoBehaviour {

    [SerializeField]
    private GameObject _keyGroup;

    [SerializeField]
    private GameObject _switch;

    [SerializeField]
    private GameObject _layerObj;

    private Animator _anim;

    public List<string> _noteSeStr = new List<string>();

    // Use this for initialization
    void Start () {
        _anim = this.GetComponent<Animator>();
    }

    public void OnSwitch() {
        _layerObj.SetActive( true );
        _anim.SetBool( "status", true );
        SoundManager.Instance.PlaySE( _noteSeStr[0] );
        StartCoroutine( "CoroutineSePlay", 1f );
    }

    public void FinishAnim() {
        _layerObj.SetActive( false );
        _anim.SetBool( "status", false );
        // Stopping by name matches the way the coroutine was started by name in OnSwitch.
        StopCoroutine( "CoroutineSePlay" );
    }

    IEnumerator CoroutineSePlay( float t ) {
        // Starts at 1 because OnSwitch already played index 0. The index keeps rising, so
        // _noteSeStr needs an entry for every second the layer stays visible.
        int noteIdx = 1;
        while( true ) {
            yield return new WaitForSeconds(t);
            if ( _layerObj.activeSelf ) {
                SoundManager.Instance.PlaySE( _noteSeStr[noteIdx] );
                noteIdx++;
            }
        }
    }
}
