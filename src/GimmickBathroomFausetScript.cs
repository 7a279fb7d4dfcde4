/*
 * Records which faucet buttons are tapped, using the integer in each tapped object's name, and
 * checks the sequence against two configured lists once it is as long as correctList. Each tap
 * plays an optional sound, shows the tapped faucet as open and shows the dummy object. Half a
 * second later DelaySwitch puts every faucet under the key group back to its closed sprite. A full
 * match against either list hands its event name to the scene's EventManager, starts the event and
 * destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using System;

public class GimmickBathroomFausetScript : MonoBehaviour {
	[SerializeField] private GameObject _keyGroup;
	[SerializeField] private GameObject _hole;
	[SerializeField] private GameObject _dummy;

	private int tapCnt;
	[SerializeField]
	public string eventName ;
	[SerializeField]
	public string eventName2 ;
	private EventManager em;
	[SerializeField] private string _seTapStr;
	[SerializeField]
	public List<int> correctList = new List<int>();
	[SerializeField]
	public List<int> correctList2 = new List<int>();
	[SerializeField]
	public List<int> inputOrder = new List<int>();

	// Use this for initialization
	void Start () {
		em = GameObject.Find ("Manager").GetComponent<EventManager> ();
	}


	/// <summary>
	/// 以下正解判定.
	/// </summary>
	/// <returns><c>true</c>, if currect was judged, <c>false</c> otherwise.</returns>
	private bool JudgeCurrect(){

		bool ret = false;
		int n = 0;
		int cnt = 0;
		// Entries are compared position by position, so correctList must have at least as many
		// entries as inputOrder.
		foreach(var order in inputOrder) {
			if (order == correctList[n]) {
				cnt++;
			}
			n++;
		}
		if (inputOrder.Count == cnt) {
			ret = true;
		} else {
			ret = false;
		}
		Debug.Log ("ret:" + ret);
		return ret;
	}
	private bool JudgeCurrect2(){

		bool ret = false;
		int n = 0;
		int cnt = 0;
		foreach(var order in inputOrder) {
			if (order == correctList2[n]) {
				cnt++;
			}
			n++;
		}
		if (inputOrder.Count == cnt) {
			ret = true;
		} else {
			ret = false;
			// A mismatch against the second list empties the recorded input, so the next tap after
			// a wrong full-length attempt starts a new sequence.
			inputOrder.Clear();
		}
		Debug.Log ("ret:" + ret);
		return ret;
	}

	public void OnTapSwitch(GameObject obj){
		inputOrder.Add (int.Parse(obj.name));

		//このタップ処理の先では水が出る演出を入れるので
		//水が出ているような見た目に先に切り替えて、数フレーム後に戻す
		_dummy.SetActive (true);

		if (!String.IsNullOrEmpty(_seTapStr)) {
			//SE再生
			SoundManager.Instance.PlaySE (_seTapStr, 1.0f);
		}
		tapCnt++;
		Observable.Timer (TimeSpan.FromSeconds (0.5)).Subscribe (_ => {
			DelaySwitch();
		});


		// The faucet named 1 gets the red open sprite, and every other number gets blue.
		if (int.Parse(obj.name) ==1) {
			SetAtlasSprite.SetSprite (obj, "Event/BathroomAtlas_2", "bath_faucet_red_02", false);
		} else {
			SetAtlasSprite.SetSprite (obj, "Event/BathroomAtlas_2", "bath_faucet_blue_02", false);

		}

		// Judging waits until the input is as long as correctList; with a three-entry list, the
		// first two taps return here.
		if (inputOrder.Count != correctList.Count) {
			return;
		}

		if (JudgeCurrect()) {
			if (em.SetEvent (eventName)) {
				em.StartEvent ();

				//アイテムゲットしたタイミングで自身を破壊する
				Destroy (this.gameObject);
			}
		}
		if (JudgeCurrect2()) {
			if (em.SetEvent (eventName2)) {
				em.StartEvent ();

				//アイテムゲットしたタイミングで自身を破壊する
				Destroy (this.gameObject);
			}
		}

	}

	/// <summary>
	/// 数フレーム経過後に実行. 上でセットした、水が出ていた見た目からレバー画像に切り替え
	/// </summary>
	public void DelaySwitch(){
		// Unity's overloaded comparison treats a destroyed object as null, so the restore is
		// skipped once _dummy has been destroyed.
		if (null != _dummy) {
			_dummy.SetActive (false);

			foreach (Transform child in _keyGroup.transform) {
				if (int.Parse (child.gameObject.name) == 1) {
					SetAtlasSprite.SetSprite (child.gameObject, "Event/BathroomAtlas_2", "bath_faucet_red_01", false);
				} else {
					SetAtlasSprite.SetSprite (child.gameObject, "Event/BathroomAtlas_2", "bath_faucet_blue_01", false);

				}

			}
		}
	}

}
