/*
 * Three dials, each holding a value from 1 to 8 that steps up and wraps on every tap. The dial's
 * child sprite is swapped to match the value, and the whole set is then checked against
 * correctList. On a full match all three buttons are disabled before the event is registered and
 * started. If SetEvent succeeds, the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// ダイヤル
/// </summary>
public class GimmickRotateKokeshiScript : MonoBehaviour {

	[SerializeField] private GameObject _leftDial = null;
	[SerializeField] private GameObject _centerDial = null;
	[SerializeField] private GameObject _rightDial = null;
	[SerializeField] public List<int> correctList = new List<int>{
		3,3,2
	};
	[SerializeField] public List<int> inputOrder = new List<int>{
		1,1,1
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
		Debug.Log("dial no :"+order );
		int setNum = 0;
		// After 8 the value wraps to 1. From the initial 1, the target 3 takes two taps and the
		// target 2 takes one.
		if( inputOrder[order] == 8 ){ setNum = 1; }
		else { setNum = inputOrder[order] + 1; }
		
		inputOrder[order] =setNum;
		
		SoundManager.Instance.PlaySE( define.SoundDial, 1.0f);
		
		GameObject targetObj =  transform.FindChild("DIAL_"+(order+1)).gameObject;
		// The sprite name carries the value, so value 3 selects "shoes_box_kokeshi_3". The atlas
		// must contain entries 1 through 8.
		SetAtlasSprite.SetSprite(targetObj, "Event/EntranceAtlas_2", "shoes_box_kokeshi_"+setNum, false);

		// 正解判定
		if( JudgeCurrect() ){
			
			// 回転不能にする
			_leftDial.GetComponent<Button>().enabled = false;
			_centerDial.GetComponent<Button>().enabled = false;
			_rightDial.GetComponent<Button>().enabled = false;

			// The dials stay disabled even if SetEvent refuses, so the object remains but can no
			// longer change.
			if( em.SetEvent( eventName )){
				em.StartEvent();
				Destroy(gameObject);
			}
		}
	}
}
