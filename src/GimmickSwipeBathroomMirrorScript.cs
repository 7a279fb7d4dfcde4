/*
 * A mirror-wiping gimmick driven by global drag events. A drag counts as a stroke only when the
 * sponge item is selected and the ray from the drag start hits this object's collider. Each stroke
 * that ends fades _stainObj's Image by 0.15 alpha and plays the sponge sound. The handlers are
 * subscribed only while this component is enabled.
 */
using UnityEngine;

/// <summary>
/// 洗面所の鏡スワイプ
/// </summary>
public class GimmickSwipeBathroomMirrorScript : MonoBehaviour {
	[SerializeField] private bool beingDragged = false;
	[SerializeField] private Camera camera;
	[SerializeField] private Vector3 screenPoint;
	[SerializeField] private Vector3 offset;
	
	[SerializeField] private GameObject _stainObj = null;
	
	private void OnEnable() {
		// This subscription is paired with the removal in OnDisable, so a disabled or destroyed
		// mirror no longer receives drag callbacks.
		IT_Gesture.onDraggingStartE += OnDraggingStart;
		IT_Gesture.onDraggingEndE += OnDraggingEnd;
	}
	
	private void OnDisable() {
		IT_Gesture.onDraggingStartE -= OnDraggingStart;
		IT_Gesture.onDraggingEndE -= OnDraggingEnd;
	}
	void Start () {
		// The ray must come from the UI camera that renders this object. A plain Physics.Raycast
		// needs a 3D collider on it.
		camera = GameObject.Find("UICamera").GetComponent<Camera>();
	}
	
	/// <summary>
	/// ドラッグ開始
	/// </summary>
	/// <param name='dragInfo'>
	/// Drag info.
	/// </param>
	private void OnDraggingStart( DragInfo dragInfo ) {
		if( !GameData.Instance.SetItem.Equals("item_sponge" )){ return; } // スポンジがセットされていない場合はなにもしない
		
		Ray ray = camera.ScreenPointToRay( dragInfo.pos );
		RaycastHit hit = new RaycastHit();
		// Only this object's collider under the pointer starts a stroke.
		if( Physics.Raycast( ray, out hit, Mathf.Infinity ) && hit.collider.gameObject == gameObject ){
			beingDragged = true;
			Debug.Log("drag start "+dragInfo.pos );
		}
	}
	
	/// <summary>
	/// ドラッグ終了
	/// </summary>
	/// <param name='dragInfo'>
	/// Drag info.
	/// </param>
	private void OnDraggingEnd( DragInfo dragInfo ) {
		if( beingDragged ){ 
			float setAlpha = _stainObj.GetComponent<UnityEngine.UI.Image>().color.a;
			// The color is reset to white with the reduced alpha. Starting from alpha 1, six
			// strokes leave 0.1 and a seventh goes to -0.05.
			_stainObj.GetComponent<UnityEngine.UI.Image>().color = new Color(1f,1f,1f,setAlpha -0.15f);
			SoundManager.Instance.PlaySE( define.SoundSponge, 1.0f);
		}
		// The flag is cleared at the end of every drag, including drags that never started on this
		// object.
		beingDragged = false;
		Debug.Log("drag end "+dragInfo.pos );
	}
	
	
	private void FixedUpdate() {
	}
	
	private void OnMultiTap( Tap tap ) {
	}

}
