/*
 * Removes its own GameObject whenever DestoryPrefab is invoked.
 */
using UnityEngine;

// Animation終了時に呼ばれるメソッド
public class DestroyPrefabScript : MonoBehaviour {

	public void DestoryPrefab(){
		// オブジェクトを消す
		Destroy(gameObject);
	}
}
