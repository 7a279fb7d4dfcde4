/*
 * An open/close toggle. Each tap plays an optional sound and switches between two views. With
 * status false it shows _openObj, hides _closeObj and shows the optional _optObj; with status true
 * it reverses all three. The serialized starting status decides which view the first tap produces.
 */
using UnityEngine;

/// <summary>
/// タップオブジェクト切り替え　開け閉め
/// </summary>
public class GimmickTapObjectSetActive : MonoBehaviour {

    /// <summary>
    /// 開閉状態
    /// </summary>
    [SerializeField] private bool status = false;

    [SerializeField] private GameObject _openObj;
    [SerializeField] private GameObject _closeObj;
    [SerializeField] private GameObject _optObj;

    [SerializeField] private string _seStr = string.Empty;


    private void Start()
    {
    }

    public void OnTap ()
    {
        if( string.IsNullOrEmpty( this._seStr ) == false ) {
            SoundManager.Instance.PlaySE( this._seStr, 1.0f );
        }


        if( status == false)
        {
            this._openObj.SetActive( true );
            this._closeObj.SetActive( false );

            if( null != this._optObj ) {
                this._optObj.SetActive( true );
            }
        }
        else
        {
            this._openObj.SetActive( false );
            this._closeObj.SetActive( true );

            if( null != this._optObj ) {
                this._optObj.SetActive( false );
            }
        }

       // The flag flips after the objects are updated, so true afterwards means the open view is
       // showing.
       status =! status;

    }

}
