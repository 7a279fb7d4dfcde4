/*
 * Drives a shaker through a stage number, _shakeSt, rebuilt from saved flags. The stages are 0
 * before the honey, 1 after three doses of honey, 2 after a shake and 3 after drinking. In stage
 * 0, each tap with honey moves the juice sprite on one step, and the third tap sets the honey
 * flag. Once that flag is set, Update polls the accelerometer and counts a shake when the dot
 * product of two readings in a row turns negative. The first shake plays the animation and, one
 * second later, sets the shake flag. A tap in stage 2 sets the drink flag, shows the shaker with
 * the hole and refreshes the juice display of the sibling manager.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class GimmickKitchenShakerScript : MonoBehaviour {

    [SerializeField]
    private GameObject _juiceObj;

    [SerializeField]
    private GameObject _awaObj;

    [SerializeField]
    private GameObject _holeObj;

    [SerializeField]
    private GameObject _bottleObj;

    [SerializeField]
    private Animator _anim;

    /// <summary>
    /// Holds 0 to 3 as described above. Start derives it from the flags, so progress survives
    /// reloading the scene.
    /// </summary>
    [SerializeField]
    private int _shakeSt;

    [SerializeField]
    private bool _isMove;

    /// <summary>
    /// The current and previous accelerometer readings. Their dot product is negative when the
    /// device's direction turns by more than 90 degrees between two frames.
    /// </summary>
    private Vector3 Acceleration;
    private Vector3 preAcceleration;
    [SerializeField]
    private float DotProduct;

    [SerializeField]
    public int ShakeCount;

    [SerializeField]
    public int tapCount;

    [SerializeField]
    public string eventName;

    private EventManager em;

    // Use this for initialization
    void Start () {
        em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
        _anim = this.GetComponent<Animator>();
        InitShakeStatus();
        InitJuiceStatus();
    }

    void Update() {

        // _isMove blocks checking for 2 seconds after each detected shake.
        if ( _isMove ) return;
        // Shaking only counts after the honey has been added three times.
        if ( !GameData.Instance.GetEventFlg( "FLG_STAGE27_USE_HONEY_THREE_TIMES" ) ) return;
        ShakeCheck();        

    }

    /// <summary>
    /// Applies the display for the current _shakeSt, so it must run after InitShakeStatus. In stage
    /// 0 the objects are left as they were placed in the scene.
    /// </summary>
    private void InitJuiceStatus() {        
        if ( _shakeSt == 3 ) { // 段数クリア済
            _juiceObj.SetActive( false );
            _holeObj.SetActive( true );
            _awaObj.SetActive( false );
        } else if ( _shakeSt == 2 ) { // シェイククリア
            SetAtlasSprite.SetSprite( _juiceObj, "Event/KitchenAtlas_1", "kitchen_shaker_up_drink_04" );
            _awaObj.SetActive( true );
        } else if ( _shakeSt == 1 ) { // 蜜三回投入後　ステータスを操作するために使用
            SetAtlasSprite.SetSprite( _juiceObj, "Event/KitchenAtlas_1", "kitchen_shaker_up_drink_04" );
            _awaObj.SetActive( false );
        } else {
        }
    }

    /// <summary>
    /// Checks the flags from the latest to the earliest, so a later flag decides the stage even
    /// when earlier flags are also set.
    /// </summary>
    private void InitShakeStatus() {
        if ( GameData.Instance.GetEventFlg( "FLG_STAGE27_DRINK_SHAKER" ) ) { // クリア済み
            _shakeSt = 3;
        } else if ( GameData.Instance.GetEventFlg( "FLG_STAGE27_SHAKE_COMPLETE" ) ) { // シェイククリア状態
            _shakeSt = 2;
        } else if( GameData.Instance.GetEventFlg( "FLG_STAGE27_USE_HONEY_THREE_TIMES" ) ) {
            _shakeSt = 1;
        } else {
            _shakeSt = 0;
        }
    }
    public void OnTap() {
        if ( _shakeSt == 3 ) { // 段数クリア済　穴が空いたシェイカーの表示
            _holeObj.SetActive( true );
        }
        else if ( _shakeSt == 2 ) { // シェイククリア 段数クリア済み状態にする
            SetAtlasSprite.SetSprite( _juiceObj, "Event/KitchenAtlas_1", "kitchen_shaker_up_drink_04" );
            _juiceObj.SetActive( false );
            _holeObj.SetActive( true );
            _awaObj.SetActive( false );
            GameData.Instance.SetEventFlg( "FLG_STAGE27_DRINK_SHAKER" );
            // Finds the manager by its object name under the same parent. If no child has that
            // name, FindChild returns null, and the chained call throws.
            this.transform.parent.gameObject.transform.FindChild( "PREFAB_STAGE_27_KITCHEN" ).gameObject.GetComponent<GimmickKitchenShakerMngScript>().InitJuice();
        }
        else if( _shakeSt == 1) { // ステータス操作
            return;
        }
        else { // 蜜を入れる

            if ( !GameData.Instance.SetItem.Equals("item_honey") ) return; // ハニーじゃなかったら何もしない
            
            // tapCount 0, 1 and 2 select drink sprites 02, 03 and 04. The third tap sets the flag
            // and moves _shakeSt to 1, so any later taps return early.
            if ( tapCount == 0 ) {
                SetAtlasSprite.SetSprite( _juiceObj, "Event/KitchenAtlas_1", "kitchen_shaker_up_drink_02" );
            } else if ( tapCount == 1 ) {
                SetAtlasSprite.SetSprite( _juiceObj, "Event/KitchenAtlas_1", "kitchen_shaker_up_drink_03" );
            } else if ( tapCount == 2 ) {
                SetAtlasSprite.SetSprite( _juiceObj, "Event/KitchenAtlas_1", "kitchen_shaker_up_drink_04" );
            }
            // tapCount is not saved, so reloading while still in stage 0 starts the count again
            // from zero.
            tapCount++;
            if ( tapCount == 3 ) {
                GameData.Instance.SetEventFlg( "FLG_STAGE27_USE_HONEY_THREE_TIMES" );
                InitShakeStatus();
            }

            SoundManager.Instance.PlaySE( define.SoundSwitch2 );
        }
    }

    private void ShakeCheck() {
        // On the first call the previous reading is the zero vector, so the dot product is 0 and
        // no shake is counted.
        preAcceleration = Acceleration;
        Acceleration = Input.acceleration;
        DotProduct   = Vector3.Dot( Acceleration, preAcceleration );
        if ( DotProduct < 0 ) {
            ShakeCount++;
            _isMove = true;
            Observable.Timer( System.TimeSpan.FromSeconds( 2f ) ).Subscribe( _ => {
                _isMove = false;
            });            
            // Later shakes only raise ShakeCount and pause checking, so ClearShake is scheduled
            // from here once per object.
            if ( ShakeCount == 1 ) { // 一度だけ動く
				_anim.enabled = true;
                Observable.Timer( System.TimeSpan.FromSeconds( 1f ) ).Subscribe( _ => {
                    ClearShake();
                });                
                return;
            }
        }
    }

    /// <summary>
    /// Sets the shake flag and rebuilds the stage, which becomes 2 unless the drink flag is already
    /// set. Then it shows the foam.
    /// </summary>
    public void ClearShake() {
        GameData.Instance.SetEventFlg( "FLG_STAGE27_SHAKE_COMPLETE" );
        InitShakeStatus();
        InitJuiceStatus();
    }


    /// <summary>
    /// Produces the shake result without the accelerometer. It starts the animation and clears at
    /// once, with no 1-second delay and no _isMove pause.
    /// </summary>
    public void DebugShake() {
				_anim.enabled = true;
           ClearShake();
           Debug.Log( "dot :" + DotProduct );               
    }
}
