/*
 * Handles the block puzzle's back and hint buttons. Back makes scene objects interactive again and
 * runs the back event only when EventManager.SetEvent accepts it. Hint opens a popup chosen by the
 * player's magatama count.
 */
using UnityEngine;

public class BlockPuzzleScript : MonoBehaviour {

	public void OnBack(){
		// SE再生
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1f);

		// 配置されているオブジェクトをインタラクティブにする
		GameObject.Find ("Manager").GetComponent<EventManager> ().SetMainCamera (true);

		// 場面背戻るイベントの処理を行う
		if(GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_BACK_BLOCK_PUZZLE")){
			GameObject.Find ("Manager").GetComponent<EventManager> ().StartEvent ();
		}
	}

	// 「ヒントボタン」の処理
	public void OnHint(){
		// SE再生
		SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1f);

		GameObject HintPop = null;
		// With 4 or fewer magatama the shortage popup is loaded, while 5 or more loads the hint
		// offer, so exactly 5 gets the offer.
		if(GameData.Instance.GetAllMagatama() < 5){
			HintPop = (GameObject)UnityEngine.Resources.Load ("Prefabs/Common/PREFAB_REDUCE_MAGATAMA");
		}else{
			HintPop = (GameObject)UnityEngine.Resources.Load ("Prefabs/Portrait/PREFAB_PUZZLE_HINT_POP");
		}
		// Popupプレハブから複製を作成
		GameObject HintPopObj = (GameObject)Instantiate(HintPop, HintPop.transform.position,  HintPop.transform.rotation);
		HintPopObj.transform.SetParent(GameObject.Find("SpecialCanvas").transform, false);

	}
}
