/*
 * Lets the player drag this object horizontally, never to the right of its starting x, until its
 * local x passes below -50. Every physics step, a sibling button named "EVENT_STAGE_31_TAP_SPONGE"
 * is enabled while local x is below -30 and disabled otherwise. The sponge becomes tappable only
 * after it has been slid far enough left. A drag begins only when the ray from the drag start hits
 * this object's collider.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スポンジのPicオブジェクトをスワイプで左に移動
/// </summary>
public class GimmickSwipeWasherSpongeScript : MonoBehaviour {
	[SerializeField] private bool beingDragged = false;
	[SerializeField] private Camera camera;
	[SerializeField] private Vector3 screenPoint;
	[SerializeField] private Vector3 offset;
	[SerializeField] private float startPosX = 0f;
	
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
		// The world x at Start is the right-hand bound for every later drag.
		startPosX =transform.position.x;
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
        	// The grab offset keeps the object fixed relative to the pointer at its own screen
        	// depth.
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
		// This runs every step, whether or not a drag is active. At local x -40 the button is
		// enabled, and at -20 it is disabled. The parent must have that named child, or the lookup
		// fails.
		if( transform.localPosition.x < -30 ){
			// タップ可能にする
			this.transform.parent.gameObject.transform.FindChild("EVENT_STAGE_31_TAP_SPONGE").gameObject.GetComponent<Button>().enabled = true;
		} else {
			// タップ不能にする
			this.transform.parent.gameObject.transform.FindChild("EVENT_STAGE_31_TAP_SPONGE").gameObject.GetComponent<Button>().enabled = false;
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
		
		// Yはもとのまま
		curPosition.y =transform.position.y;
		// Z座標は変更しない
		curPosition.z = transform.position.z;
		// Moving right of the start position ends the drag without moving.
		if( startPosX < curPosition.x ){
			beingDragged = false;
			return; // 超える場合は動かさない
		}
		// The limit uses the position before the move, so the object can stop slightly past -50.
		// Every later drag then ends at once, while the button stays enabled because x stays below
		// -30.
		if( transform.localPosition.x < -50 ){
			beingDragged = false;
			return; // 超えてる
		}
        transform.position = curPosition;
	}
	
	private void OnMultiTap( Tap tap ) {
	}

}
