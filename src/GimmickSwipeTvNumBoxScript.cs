/*
 * A leftward drag box that needs no item. It uses the same IT_Gesture subscription and a raycast
 * on its own collider to start, and FixedUpdate moves it along x after the mouse. Dragging right
 * of the starting x stops the drag. Once the object's local x is below -550, the drag ends and
 * eventName is set and started straight from DragObject, without waiting for release. The object
 * itself is never destroyed here.
 */
using UnityEngine;

/// <summary>
/// テレビ数字個チョス
/// </summary>
public class GimmickSwipeTvNumBoxScript : MonoBehaviour {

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

    private void Start()
    {
        this.camera = GameObject.Find( "UICamera" ).GetComponent<Camera>();
        this.em = GameObject.Find( "Manager" ).GetComponent<EventManager>();

        this.startPosX = this.transform.position.x;
    }

    void OnDraggingStart( DragInfo dragInfo )
    {
        Ray ray = this.camera.ScreenPointToRay( dragInfo.pos );
        RaycastHit hit;

        // Only this box's collider under the pointer starts the drag; unlike the fridge ball, no
        // item is required.
        if( Physics.Raycast( ray, out hit, Mathf.Infinity ) && hit.collider.gameObject == gameObject ) {
            beingDragged = true;
            screenPoint = this.camera.WorldToScreenPoint(transform.position);
            offset = this.transform.position - this.camera.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, this.screenPoint.z ) );
        }
    }

    void OnDraggingEnd( DragInfo dragInfo )
    {
        // Releasing only stops movement; completion is handled inside DragObject.
        this.beingDragged = false;
       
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
        if( !GameData.Instance.CanTouchFlg ) { return; }

        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.screenPoint.z);
        Vector3 curPosition = this.camera.ScreenToWorldPoint(curScreenPoint) + this.offset;
        curPosition.y = this.transform.position.y;
        curPosition.z = this.transform.position.z;


        // This is the mirror of the fridge ball: moving right of the start, not left, ends the
        // drag.
        if( this.startPosX < curPosition.x ) {
            //ドラッグ終わり
            this.beingDragged = false;
            return;

        }




        // The position is tested before the move, so the step that passes -550 is applied and the
        // event fires on the following FixedUpdate.
        if ( this.transform.localPosition.x < -550f ) {
            //ドラッグ終わり
            this.beingDragged = false;

            // Clearing beingDragged first means one drag starts the event at most once.
            if (this.em.SetEvent(this.eventName) == true) {
                this.em.StartEvent();
            }
            return;

        }

        this.transform.position = curPosition;

    }

    void OnMultiTap( Tap tap )
    {
    }

}
