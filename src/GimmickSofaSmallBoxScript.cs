/*
 * Four buttons, each showing a number from 1 to 9 that steps up and wraps on every tap. The number
 * is written into each button's "Text" child, and the four values are then compared with
 * correctList. On a full match every button is disabled before the event is registered and
 * started. If that succeeds, the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// ダイヤル
/// </summary>
public class GimmickSofaSmallBoxScript : MonoBehaviour {

	[SerializeField] private GameObject _btn1 = null;
	[SerializeField] private GameObject _btn2 = null;
	[SerializeField] private GameObject _btn3 = null;
	[SerializeField] private GameObject _btn4 = null;
	[SerializeField] public List<int> correctList = new List<int>{
		1,4,3,5
	};
	[SerializeField] public List<int> inputOrder = new List<int>{
		1,1,1,1
	};
	[SerializeField] public string eventName = null;
	private EventManager em;
	void Start () {
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
	}
	
	/// <summary>
	/// 正解判定
	/// </summary>
	private bool JudgeCurrect(){
			bool ret = false;
			int i=0;
			int j=0;
			foreach ( int chk in inputOrder ) {
				if( chk == correctList[i] ){
					j++;
				}
				i++;
			}
			if( inputOrder.Count == j ){
				ret = true;
			} else { 
				ret = false;
			}
			return ret;
	}
	
	public void OnTap( int order ){
		Debug.Log("btn no :"+order );
		int setNum = 0;
		// After 9 the value wraps to 1. From the initial 1, the target 4 takes three taps and 5
		// takes four. The first button already matches.
		if( inputOrder[order] == 9 ){ setNum = 1; }
		else { setNum = inputOrder[order] + 1; }
		
		SoundManager.Instance.PlaySE( define.SoundSwitch, 1.0f);
		
		inputOrder[order] =setNum;
		
		string dispNum = string.Format("{0}",setNum);
		// Buttons are looked up by 1-based name, so order 0 updates "BTN_1" and its child "Text".
		GameObject btnObj =  transform.FindChild("BTN_"+(order+1)).gameObject;
		btnObj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = dispNum;

		// 正解判定
		if( JudgeCurrect() ){
			// ボタンをタップ不能にする
			_btn1.GetComponent<Button>().enabled = false;
			_btn2.GetComponent<Button>().enabled = false;
			_btn3.GetComponent<Button>().enabled = false;
			_btn4.GetComponent<Button>().enabled = false;
			// The buttons stay disabled even if SetEvent refuses.
			if( em.SetEvent( eventName )){
				em.StartEvent();
				Destroy(gameObject);
			}
		}
	}
}
