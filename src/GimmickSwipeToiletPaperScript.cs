/*
 * Lets the player drag this object straight down with the pointer, never above its starting y.
 * Once its local y has dropped below -900, the next drag step ends the drag and registers and
 * starts the configured event. A drag begins only when the ray from the drag start hits this
 * object's collider. FixedUpdate moves the object each physics step while the drag lasts.
 */
using UnityEngine;

/// <summary>
/// トイレットペーパーのPicオブジェクトをスワイプで下に移動
/// </summary>
public class GimmickSwipeToiletPaperScript : MonoBehaviour {
	[SerializeField] private bool beingDragged = false;
	[SerializeField] private Camera camera;
	[SerializeField] private Vector3 screenPoint;
	[SerializeField] private Vector3 offset;
	[SerializeField] private float startPosY = 0f;
	
	[SerializeField] public string eventName = null;
	private EventManager em;

	private void OnEnable() {
		IT_Gesture.onDraggingStartE += OnDraggingStart;
		IT_Gesture.onDraggingEndE += OnDraggingEnd;
	}
	
	private void OnDisable() {
		IT_Gesture.onDraggingStartE -= OnDraggingStart;
		IT_Gesture.onDraggingEndE -= OnDraggingEnd;
	}
	void Start () {
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
		camera = GameObject.Find("UICamera").GetComponent<Camera>();
		// The world y at Start is the upper bound for every later drag.
		startPosY =transform.position.y;
	}
	
	/// <summary>
	/// ドラッグ開始
	/// </summary>
	/// <param name='dragInfo'>
	/// Drag info.
	/// </param>
	private void OnDraggingStart( DragInfo dragInfo ) {
		Ray ray = camera.ScreenPointToRay( dragInfo.pos );
		RaycastHit hit = new RaycastHit();
		if( Physics.Raycast( ray, out hit, Mathf.Infinity ) && hit.collider.gameObject == gameObject ){
			beingDragged = true;
			screenPoint = camera.WorldToScreenPoint(transform.position);
        	// The grab offset is taken at the object's screen depth, so the object keeps its
        	// position relative to the pointer.
        	offset = transform.position - camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
		}
	}
	
	/// <summary>
	/// ドラッグ終了
	/// </summary>
	/// <param name='dragInfo'>
	/// Drag info.
	/// </param>
	private void OnDraggingEnd( DragInfo dragInfo ) {
		beingDragged = false;
	}
	
	
	private void FixedUpdate() {
		if( beingDragged ){
			DragObject();
		}
	}
	/// <summary>
	/// 移動
	/// </summary>
	private void DragObject() {
		// When touches are blocked, this step is skipped but the drag stays active.
		if( !GameData.Instance.CanTouchFlg ) { return; }

		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 curPosition = camera.ScreenToWorldPoint(curScreenPoint) + offset;
		
		// Xはもとのまま
		curPosition.x =transform.position.x;
		// Z座標は変更しない
		curPosition.z = transform.position.z;
		// Any attempt to move above the start position ends the drag without moving.
		if( startPosY < curPosition.y ){
			beingDragged = false;
			return; // 超える場合は動かさない
		}
		// The limit is checked against the position before this step. A later drag that starts
		// while the object is already below -900 reaches this branch again and calls SetEvent
		// again.
		if( transform.localPosition.y < -900 ){ 
			beingDragged = false;
			// 下げ切ったらイベント
			if( em.SetEvent( eventName )){
				// The event starts only if SetEvent accepts eventName. This object is neither
				// moved further nor destroyed here.
				em.StartEvent();
			}
			return; 
		}
		
        transform.position = curPosition;
	}
	
	private void OnMultiTap( Tap tap ) {
	}

}
