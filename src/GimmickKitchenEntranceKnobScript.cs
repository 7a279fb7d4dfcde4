/*
 * Runs a four-dial lock at the kitchen entrance. Each dial steps through the values 0–9 and wraps
 * back to 0. The first three dials show a digit sprite, and the fourth tints its image from
 * colorMap. After every tap, inputOrder is compared with correctList. A full match shows _dummy,
 * plays the unlock sound and, after half a second, starts eventName and destroys this object.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GimmickKitchenEntranceKnobScript : MonoBehaviour {
	[SerializeField]
	GameObject _dummy;

	[SerializeField]
	public List<int> correctList = new List<int>();

	[SerializeField]
	public List<int> inputOrder = new List<int>();

	/// <summary>
	/// There are ten colors under the string keys "1" to "10". The fourth dial's value 0–9 is
	/// looked up as value plus one, so value 0 uses key "1" and value 9 uses key "10".
	/// </summary>
	public readonly Dictionary<string,Color> colorMap = new Dictionary<string, Color>(){
		{"1",new Color(255.0f/255.0f,255.0f/255.0f,255.0f/255.0f)},
		{"2",new Color(0.0f/255.0f,0.0f/255.0f,0.0f/255.0f)},
		{"3",new Color(255.0f/255.0f,0.0f/255.0f,0.0f/255.0f)},
		{"4",new Color(255.0f/255.0f,48.0f/255.0f,214.0f/255.0f)},
		{"5",new Color(156.0f/255.0f,0.0f/255.0f,255.0f/255.0f)},
		{"6",new Color(0.0f/255.0f,90.0f/255.0f,255.0f/255.0f)},
		{"7",new Color(0.0f/255.0f,246.0f/255.0f,255.0f/255.0f)},
		{"8",new Color(255.0f/255.0f,234.0f/255.0f,0.0f/255.0f)},
		{"9",new Color(145.0f/255.0f,31.0f/255.0f,0.0f/255.0f)},
		{"10",new Color(30.0f/255.0f,255.0f/255.0f,0.0f/255.0f)}
	};

	[SerializeField]
	public string eventName;
	EventManager em;

	/// <summary>
	/// 開始時処理
	/// </summary>
	void Start() {
		em = GameObject.Find("Manager").GetComponent<EventManager>();
	}

	/// <summary>
	/// 正解判定
	/// true:正解 false:不正解
	/// </summary>
	private bool JudgeCurrect() {
		bool ret = false;

		// 入力順を比較
		int s = 0;
		int cnt = 0;
		foreach(var key in inputOrder) {
			if(key == correctList[s]) {
				cnt++;
			}
			s++;
		}

		if(inputOrder.Count == cnt) {
			ret = true;
		} else {
			ret = false;
		}
		return ret;
	}

	/// <summary>
	/// ボタン押下
	/// </summary>
	public void OnTap(int order) {

		SoundManager.Instance.PlaySE(define.SoundSwitch, 1.0f);

		int num = 0;
		// Each case reads and writes only its own dial's slot. An order outside 0–3 changes
		// nothing, but the match check below still runs.
		switch(order) {
			case 0:
				if (inputOrder[order] == 9) {
					num = 0;
				} else {
					num = inputOrder[order] + 1;
				}
				inputOrder[order] = num;

				GameObject numObj1 = transform.FindChild("Group/BTN_" + (order + 1).ToString() + "/Num").gameObject;
				// The sprite name carries both the dial number and the value. For example, dial 1
				// at value 4 loads "kitchen_enter_close_dial_1_center_4".
				SetAtlasSprite.SetSprite(numObj1, "Event/KitchenAtlas_4", "kitchen_enter_close_dial_1_center_" + num, false);
				break;
			case 1:

				if (inputOrder[order] == 9) {
					num = 0;
				} else {
					num = inputOrder[order] + 1;
				}
				inputOrder[order] = num;

				GameObject numObj2 = transform.FindChild("Group/BTN_" + (order + 1).ToString() + "/Num").gameObject;
				SetAtlasSprite.SetSprite(numObj2, "Event/KitchenAtlas_4", "kitchen_enter_close_dial_2_center_" + num, false);
				break;
			case 2:
				if (inputOrder[order] == 9) {
					num = 0;
				} else {
					num = inputOrder[order] + 1;
				}
				inputOrder[order] = num;

				GameObject numObj3 = transform.FindChild("Group/BTN_" + (order + 1).ToString() + "/Num").gameObject;
				SetAtlasSprite.SetSprite(numObj3, "Event/KitchenAtlas_4", "kitchen_enter_close_dial_3_center_" + num, false);
				break;
			case 3:

				if (inputOrder[order] == 9) {
					num = 0;
				} else {
					num = inputOrder[order] + 1;
				}
				inputOrder[order] = num;

				GameObject numObj4 = transform.FindChild("Group/BTN_" + (order + 1).ToString() + "/Num").gameObject;
				// This dial has no digit sprite. Its value is shown only by the Image color.
				numObj4.GetComponent<Image>().color = colorMap[(num + 1).ToString()];
				break;
		}

		// 判定
		if (JudgeCurrect()) {

			//遅延で再生・クリア
			_dummy.SetActive(true);
			SoundManager.Instance.PlaySE(define.SoundKeyUnlock, 1.0f);
			// The delay lets the unlock sound finish before the event is queued.
			Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(_ => {
				ClearNumber();
			});
		}
	}

	/// <summary>
	/// 宝物発生
	/// </summary>
	public void ClearNumber() {
		if(em.SetEvent(eventName) == true) {
			em.StartEvent();
			Destroy(this.gameObject);
		}
	}


}
