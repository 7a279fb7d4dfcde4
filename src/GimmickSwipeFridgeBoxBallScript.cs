/*
 * A magnet-only horizontal drag. Drag start and end are subscribed in OnEnable and removed in
 * OnDisable. A drag begins only when a raycast from the UI camera hits this object's own collider
 * while "item_magnet" is the selected item. FixedUpdate then moves the object along x after the
 * mouse, stopping if it goes left of its starting x or beyond local x 290. Releasing the drag
 * beyond 290 sets and starts eventName. OnDown and OnUp give a separate press-and-release look
 * with sounds.
 */
using UnityEngine;

/// <summary>
/// 冷蔵庫ボックススワイプ
/// </summary>
public class GimmickSwipeFridgeBoxBallScript : MonoBehaviour {

    [SerializeField] private bool beingDragged;
    [SerializeField] private Camera camera;

    [SerializeField] private Vector3 screenPoint;
    [SerializeField] private Vector3 offset;

    [SerializeField] private float startPosX;

    [SerializeField] public string eventName;
    private EventManager em;

    private void OnEnable()
    {
        IT_Gesture.onDraggingStartE+= OnDraggingStart;
        IT_Gesture.onDraggingEndE+= OnDraggingEnd;
    }

    private void OnDisable()
    {
        IT_Gesture.onDraggingStartE-= OnDraggingStart;
        IT_Gesture.onDraggingEndE-= OnDraggingEnd;
    }

    public void OnDown()
    {
        if( !GameData.Instance.SetItem.Equals( "item_magnet" ) ) { return; }
        // OnDown enlarges to 1.2 and sets local y to -120; OnUp restores scale 1 and y -200. Both
        // keep the current x.
        this.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        this.transform.localPosition =  new Vector2( this.transform.localPosition.x, -120 );
        SoundManager.Instance.PlaySE( define.SoundSwitch2, 1.0f );
    }

    public void OnUp()
    {
        if( !GameData.Instance.SetItem.Equals( "item_magnet" ) ) { return; }
        this.transform.localScale = new Vector3( 1f, 1f, 1f );
        this.transform.localPosition =  new Vector2( this.transform.localPosition.x, -200 );
        SoundManager.Instance.PlaySE( define.SoundNeji, 1.0f );
    }

    private void Start()
    {
        this.camera = GameObject.Find( "UICamera" ).GetComponent<Camera>();
        this.em = GameObject.Find( "Manager" ).GetComponent<EventManager>();

        // The world x at start is the left limit DragObject enforces.
        this.startPosX = this.transform.position.x;
    }

    void OnTouchUp( Touch t )
    {
        Debug.Log( "Tap Up" );
    }


    void OnDraggingStart( DragInfo dragInfo )
    {
        if( !GameData.Instance.SetItem.Equals( "item_magnet" ) ) { return; }

        Ray ray = this.camera.ScreenPointToRay( dragInfo.pos );
        RaycastHit hit;

        // Only this ball's collider under the pointer starts the drag.
        if( Physics.Raycast( ray, out hit, Mathf.Infinity ) && hit.collider.gameObject == gameObject ) {
            beingDragged = true;
            screenPoint = this.camera.WorldToScreenPoint(transform.position);
            // screenPoint.z is the object's depth, so ScreenToWorldPoint lands on its plane. The
            // offset keeps the grab point, so the object stays the same distance from the cursor
            // instead of jumping to it.
            offset = this.transform.position - this.camera.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, this.screenPoint.z ) );
        }
    }

    void OnDraggingEnd( DragInfo dragInfo )
    {
        // Every drag end clears the flag, even one that started elsewhere.
        this.beingDragged = false;

        // The event is checked only on release. Reaching 290 during the drag just stops movement.
        if( transform.localPosition.x > 290f ) {

            //緑カギロック開錠
            if (this.em.SetEvent(this.eventName) == true) {
              this.em.StartEvent();
            }
            return;
        }
    }

    void FixedUpdate()
    {
        if ( beingDragged )
        {
            this.DragObject();
        }
    }

    void DragObject()
    {
        // With touch disabled the move is skipped, but beingDragged stays true, so following
        // resumes once the flag returns.
        if( !GameData.Instance.CanTouchFlg ) { return; }

        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.screenPoint.z);
        Vector3 curPosition = this.camera.ScreenToWorldPoint(curScreenPoint) + this.offset;
        // Copying y and z from the current transform restricts movement to x.
        curPosition.y = this.transform.position.y;
        curPosition.z = this.transform.position.z;

        // Going left of the start ends the drag completely; a new drag must begin on the collider.
        if( this.startPosX > curPosition.x ) {
            //ドラッグ終わり
            this.beingDragged = false;
            return;

        }

        // The limit is checked before moving, so the move that crosses it is still applied. At
        // local x 285 a cursor mapping to 300 moves the object to 300, and the next FixedUpdate
        // stops the drag.
        if ( this.transform.localPosition.x > 290f ) {
            //ドラッグ終わり
            this.beingDragged = false;
            return;

        }

        this.transform.position = curPosition;

    }

    void OnMultiTap( Tap t )
    {
        if( !GameData.Instance.SetItem.Equals("item_magnet") ) { return; }
    }
}
