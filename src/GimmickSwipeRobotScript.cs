/*
 * Lets the player drag this object vertically with the pointer. The object can never go above its
 * starting y. Movement stops once its local y has dropped below -320. A drag begins only when the
 * ray from the drag start hits this object's collider. FixedUpdate then moves the object each
 * physics step until the drag ends or a limit is met.
 */
using UnityEngine;

/// <summary>
/// お掃除ロボットのPicオブジェクトをスワイプで上に移動
/// </summary>
public class GimmickSwipeRobotScript : MonoBehaviour {
	[SerializeField] private bool beingDragged = false;
	[SerializeField] private Camera camera;
	[SerializeField] private Vector3 screenPoint;
	[SerializeField] private Vector3 offset;
	[SerializeField] private float startPosY = 0f;
	
	private void OnEnable() {
		IT_Gesture.onDraggingStartE += OnDraggingStart;
		IT_Gesture.onDraggingEndE += OnDraggingEnd;
	}
	
	private void OnDisable() {
		IT_Gesture.onDraggingStartE -= OnDraggingStart;
		IT_Gesture.onDraggingEndE -= OnDraggingEnd;
	}
	void Start () {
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
        	// The offset keeps the grab point fixed relative to the object, so it does not jump to
        	// the pointer. It is computed from Input.mousePosition at the object's screen depth.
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
			// Movement follows the pointer only on physics steps while the drag flag is set.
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
		// Pulling above the start position ends the drag. The player must start a new drag to
		// continue.
		if( startPosY < curPosition.y ){
			beingDragged = false;
			return; // 超える場合は動かさない
		}
		// The check uses the position before this step, so the object can end slightly past -320.
		// After that, every new drag ends on its first step, which locks the object in place.
		if( transform.localPosition.y < -320 ){
			beingDragged = false;
			return; // 超えてる
		}
        transform.position = curPosition;
	}
	
	private void OnMultiTap( Tap tap ) {
	}

}
