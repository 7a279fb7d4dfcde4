/*
 * Runs a yes/no popup for buying the block puzzle's answer. Start clones a guard prefab under
 * PREFAB_PUZZLE. "No" destroys that guard and the popup. "Yes" spends 5 magatama, makes scene
 * objects interactive again and starts the clear event, but only if EventManager.SetEvent accepts
 * it.
 */
using UnityEngine;

public class BlockPuzzleHintScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// プレハブを読み込む箱を作成
		GameObject LoadPrefab =(GameObject)UnityEngine.Resources.Load ("Prefabs/Portrait/PREFAB_BLOCK_PUZZLE_GARD");

		// プレハブから複製する
		GameObject BlockPuzzleHintGard = (GameObject)Instantiate(LoadPrefab, LoadPrefab.transform.position,  LoadPrefab.transform.rotation);
		BlockPuzzleHintGard.name = "PREFAB_BLOCK_PUZZLE_GARD";
		// The parent is set with worldPositionStays false so the guard keeps the prefab's local
		// layout, and the name set just above is the path OnMagatamaNo uses to find it.
		BlockPuzzleHintGard.transform.SetParent(GameObject.Find("PREFAB_PUZZLE").transform, false);
	}

	// 「いいえ」が押された時の処理
	public void OnMagatamaNo(){
		// SE再生
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);

		// このオブジェクトを削除
		Destroy(GameObject.Find("PREFAB_PUZZLE/PREFAB_BLOCK_PUZZLE_GARD").gameObject);

		// ゾーンを削除
		Destroy(gameObject);
	}

	// 「はい」が押された時の処理
	public void OnMagatamaYes(){
		// 解析機能：魔法玉を使用
		GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendMagatamaEvent("30");

		// SE再生
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);

		// 魔法玉を減らす
		GameData.Instance.ReduceMagatama(5);

		// 配置されているオブジェクトをインタラクティブにする
		GameObject.Find("Manager").GetComponent<EventManager>().SetMainCamera(true);

		// 魔法玉解決の処理
		if(GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_MAGATAMA_CLEAR_BLOCK_PUZZLE")){
			GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
		}

		// ゾーンを削除
		Destroy(gameObject);

	}


}
