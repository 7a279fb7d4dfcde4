/*
 * A one-way tap action: it snaps _tapObj to the fixed local position pos, plays an optional sound,
 * and activates _showObj if one is assigned. Repeated taps write the same position again.
 */
using UnityEngine;

/// <summary>
/// タップオブジェクト扉開ける
/// </summary>
public class GimmickTapObjectMove : MonoBehaviour {

    [SerializeField] private Vector3 pos;
    [SerializeField] private string _seTapStr;

    [SerializeField] private GameObject _tapObj;
    [SerializeField] private GameObject _showObj;

    private void Start()
    {
    }

    public void OnTap ()
    {
        this._tapObj.transform.localPosition = pos;

        // A null or empty sound name plays nothing.
        if( string.IsNullOrEmpty( this._seTapStr ) == false ) {
            SoundManager.Instance.PlaySE( this._seTapStr, 1.0f );
        }
        if( null != this._showObj ) {
            this._showObj.SetActive( true );
        }
    }

}
