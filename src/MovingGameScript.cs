/*
 * Runs a seven-cell sliding puzzle in which cells 1 to 3 start with piece A, cell 4 is empty and
 * cells 5 to 7 hold piece B. A tap moves a piece into an empty cell one or two steps ahead,
 * rightward for A and leftward for B. The tap then redraws every cell from charaDic, and
 * CheckJadgement decides between clear, stuck and continue. A clear hands control back to the
 * event system and destroys the puzzle, while a stuck board shows the game-over object until
 * OnReset or OnBack.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MovingGameScript : MonoBehaviour 
{
    [SerializeField] private GameObject GameOverObj = null;
	// 何もいないフラグ
	int CharaNone = 0;
	/// <summary>
	/// Maps each cell number from 1 to 7 to its occupant: CharaNone, CharaA or CharaB. OnCharaImg
	/// throws for any other pos.
	/// </summary>
	Dictionary<int, int> charaDic = new Dictionary<int, int>();
	// ゲーム中フラグ
	bool isGame = true;
	int CharaA = 1;
	int CharaB = 2;

	// Use this for initialization
	void Start () 
	{
		// Turns off CanTouchFlg, which stage objects such as the picture frame check before they
		// react to taps.
		GameData.Instance.CanTouchFlg = false;
		// アイテムアイコン削除
		GameObject.Find("UICanvas").GetComponent<UIManager>().UnDisplayItemIcon();
		charaDic.Add(1, CharaA);
		charaDic.Add(2, CharaA);
		charaDic.Add(3, CharaA);
		charaDic.Add(4, CharaNone);
		charaDic.Add(5, CharaB);
		charaDic.Add(6, CharaB);
		charaDic.Add(7, CharaB);

	}

	public void OnCharaImg(int pos)
	{
		// ゲーム終了
		if (!isGame) {
			return;
		}

		SoundManager.Instance.PlaySE(define.SoundPuzzle, 0.5f);

		// For example, at the start a tap on cell 3 moves A into empty cell 4. A tap on cell 2
		// instead finds cell 3 occupied and jumps to cell 4. Only the target cell must be empty,
		// and the one-step move wins when both moves are possible.
		if (CharaA == charaDic[pos]) {
			// ひとつ先
			if (charaDic.ContainsKey(pos + 1) && CharaNone == charaDic[pos + 1]) {
					charaDic[pos + 1] = CharaA;
					charaDic[pos] = CharaNone;
			}
			// ふたつ先
			else if (charaDic.ContainsKey(pos + 2) && CharaNone == charaDic[pos + 2]) {
					charaDic[pos + 2] = CharaA;
				charaDic[pos] = CharaNone;
			}
		} 
		else if (CharaB == charaDic[pos]) {
			// ひとつ先
			if (charaDic.ContainsKey(pos - 1) && CharaNone == charaDic[pos - 1]) {
				charaDic[pos - 1] = CharaB;
				charaDic[pos] = CharaNone;
			}
				// ふたつ先
			else if (charaDic.ContainsKey(pos - 2) && CharaNone == charaDic[pos - 2]) {
				charaDic[pos - 2] = CharaB;
				charaDic[pos] = CharaNone;
			}
		} 
		// なんでもない
		else if (CharaNone == charaDic[pos]) {
			// An empty cell has nothing to move, so the tap returns before any redraw or
			// judgement.
			return;
		}
		// 画像表示
		foreach (int n in charaDic.Keys) {
			// Each cell needs a "Main/<n>/Chara" child with an Image, and empty cells are hidden
			// rather than given a sprite.
			GameObject chara = transform.FindChild("Main/" + n.ToString() + "/Chara").gameObject;
			if (CharaA == charaDic[n]) {
				chara.GetComponent<Image>().enabled = true;
                SetAtlasSprite.SetSprite(chara, "Event/ExhibitionIIAtlas2", "exhibition_two_game_03", false);
			} else if (CharaB == charaDic[n]) {
				chara.GetComponent<Image>().enabled = true;
				SetAtlasSprite.SetSprite(chara, "Event/ExhibitionIIAtlas2", "exhibition_two_game_02", false);
			} else if (CharaNone == charaDic[n]) {
				chara.GetComponent<Image>().enabled = false;
			}
		}

		CheckJadgement();

	}

	private void CheckJadgement()
	{
		// クリアしたか
		bool clear = true;
		// Clear means cells 1 to 3 hold B and cells 5 to 7 hold A. Cell 4 is not checked, since
		// with three of each piece it must then be empty.
		foreach (int n in charaDic.Keys) {
			if (n < 4) {
				if (CharaB != charaDic[n]) {
					clear = false;
					break;
				}

			} else if (4 < n) {
				if (CharaA != charaDic[n]) {
					clear = false;
					break;
				}
			}
		}

		if (clear) {
			Debug.Log("CLEAR");
			SoundManager.Instance.PlaySE(define.SoundPuzzleClear, 0.5f);
			GameObject.Find("Manager").GetComponent<EventManager>().UnLockAchievement("12", string.Empty);
			// パネルイベント
			if (GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_CLEAR_MOVE_PUZZLE")) {
				GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
			}

			GameObject.Find("UICanvas").GetComponent<UIManager>().SetUseItemIcon();

			// isGame is cleared because Destroy only takes effect at the end of the frame.
			isGame = false;

			Destroy(this.gameObject);
			return;
		} 

		// クリア以外の場合
		bool isTEND = false;
		// Uses the same move rules as OnCharaImg: if no piece can move one or two steps into an
		// empty cell, the game is over.
		foreach (int n in charaDic.Keys) {
			if (CharaA == charaDic[n]) {
				// ひとつ先
				if (charaDic.ContainsKey(n + 1) && CharaNone == charaDic[n + 1]) {
					isTEND = true;
					break;
				}
					// ふたつ先
				else if (charaDic.ContainsKey(n + 2) && CharaNone == charaDic[n + 2]) {
					isTEND = true;
					break;
				}
			} 
			else if (CharaB == charaDic[n]) {
				// ひとつ先
				if (charaDic.ContainsKey(n - 1) && CharaNone == charaDic[n - 1]) {
					isTEND = true;
					break;
				}
					// ふたつ先
				else if (charaDic.ContainsKey(n - 2) && CharaNone == charaDic[n - 2]) {
					isTEND = true;
					break;
				}
			}
		}
		// 詰んでいる場合
		if (!isTEND) {
			GameOverObj.SetActive(true);
			isGame = false;
			return;
		} 
	}

	/// <summary>
	/// やり直しボタン
	/// </summary>
	public void OnReset()
	{
		SoundManager.Instance.PlaySE(define.SoundOpenMenu, 0.5f);
		// Builds a fresh puzzle instance, whose Start rebuilds charaDic, and then removes this
		// one.
		GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/ExhibitionII/PREFAB_PUZZLE_2"), Vector3.zero, Quaternion.identity) as GameObject;
		obj.name = "PREFAB_PUZZLE_2";
		obj.transform.SetParent(GameObject.Find("EventCanvas").transform, false);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	public void OnBack()
	{
		SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
		if (GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_BACK_PUZZLE_2")) {
			GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
		}

		GameObject.Find("UICanvas").GetComponent<UIManager>().SetUseItemIcon();

		// 警告ポップ削除
		Destroy(this.gameObject);
	}

	/// <summary>
	/// ヒントボタン
	/// </summary>
	public void OnHint()
	{
		SoundManager.Instance.PlaySE(define.SoundOpenMenu, 0.5f);
		// マグタマ少ない
		GameObject hintObj = null;
		// The threshold of five matches the amount that MovePuzzleHintScript charges. With fewer
		// magatama, a different popup is loaded.
		if (GameData.Instance.GetAllMagatama() < 5) {
			hintObj = Resources.Load<GameObject>("Prefabs/Common/PREFAB_REDUCE_MAGATAMA");
		} else {
			hintObj = Resources.Load<GameObject>("Prefabs/ExhibitionII/PREFAB_PUZZLE2_HINT_POP");
		}
		GameObject Obj = Instantiate(hintObj, hintObj.transform.position, hintObj.transform.rotation) as GameObject;
		Obj.transform.SetParent(GameObject.Find("SpecialCanvas").transform, false);
	}
}
