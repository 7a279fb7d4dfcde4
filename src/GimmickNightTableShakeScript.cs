/*
 * Shaking the device animates a robot. Each Update compares the new accelerometer reading with the
 * previous one through their dot product, and a negative value counts as a shake. Each shake sets
 * the animator's integer "status" to the new count, plays a sound and blocks checking for 3
 * seconds. The third shake schedules the event one second later, and this object is destroyed if
 * the event is accepted. DebugShake repeats the same steps without the sensor.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class GimmickNightTableShakeScript : MonoBehaviour {

    [SerializeField]
    private GameObject _robotObj;
    private Animator _robotAnim;

    [SerializeField]
    private bool _isMove;

    private Vector3 Acceleration;
    private Vector3 preAcceleration;
    [SerializeField]
    private float DotProduct;

    [SerializeField]
    public int ShakeCount;

    [SerializeField]
    public string eventName;

    private EventManager em;

    // Use this for initialization
    void Start () {
        em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
        _robotAnim = _robotObj.GetComponent<Animator>();
	}
	
    void Update() {
        if ( _isMove ) return;
        ShakeCheck();        
    }

    /// <summary>
    /// Only logs the button number.
    /// </summary>
    public void OnTap( int order ) {
        Debug.Log( "btn no :" + order );
    }
        
    /// <summary>
    /// The first reading is compared with the zero vector, so its product of 0 is not counted. For
    /// example, a reading of (0,-1,0) followed by (0,1,0) gives -1, which counts as a shake.
    /// </summary>
    private void ShakeCheck() {
        preAcceleration = Acceleration;
        Acceleration = Input.acceleration;
        DotProduct   = Vector3.Dot( Acceleration, preAcceleration );
        if ( DotProduct < 0 ) {
            ShakeCount++;
            _isMove = true;
            StartMove();
            Observable.Timer( System.TimeSpan.FromSeconds( 3f ) ).Subscribe( _ => {
                _isMove = false;
            });
            // Only a count of exactly 3 schedules the clear. Shakes are at least 3 seconds apart,
            // so the 1-second timer fires before another shake can register.
            if ( ShakeCount == 3 ) {
                Observable.Timer( System.TimeSpan.FromSeconds( 1f ) ).Subscribe( _ => {
                    ClearRobot();
                });                
            }
        }
    }

    public void StartMove() {
        // Counts 1, 2 and 3 drive the animator's transitions, and any higher count is still
        // written.
        _robotAnim.SetInteger( "status", ShakeCount );
        SoundManager.Instance.PlaySE( define.SoundInputPc );
    }

    public void ClearRobot() {
         Debug.Log("Clear Robot :" );
        if ( em.SetEvent( eventName ) ) {
            em.StartEvent();
            Destroy( this.gameObject );
        }
    }

    /// <summary>
    /// Follows the same steps as ShakeCheck but ignores _isMove, so repeated calls can count
    /// several shakes within 3 seconds.
    /// </summary>
    public void DebugShake() {
           ShakeCount++;
           _isMove = true;
           StartMove();
           Observable.Timer( System.TimeSpan.FromSeconds( 3f ) ).Subscribe( _ => {
               _isMove = false;
           });
           if ( ShakeCount == 3 ) {
               Observable.Timer( System.TimeSpan.FromSeconds( 1f ) ).Subscribe( _ => {
                   ClearRobot();
               });                
           }
           Debug.Log( "dot :" + DotProduct );               
    }

}
