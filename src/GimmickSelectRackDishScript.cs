/*
 * Six dish stacks, each with a count from 1 to 6 that bounces between the ends. The count is shown
 * by enabling the stack's numbered children up to that count. Start hides every child except "1",
 * so each stack begins at the initial count of 1. Each tap steps the count in the stack's current
 * direction, updates which dishes are visible, and checks all six counts against correctList.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 上下タップ
/// </summary>
public class GimmickSelectRackDishScript : MonoBehaviour {
	[SerializeField] public GameObject dishGrp = null;
	[SerializeField] public GameObject _dummyWall = null;
	[SerializeField] private List<int> correctList = new List<int>{
		2,1,3,2,4,1
	};
	[SerializeField] private List<int> inputOrder = new List<int>{
	1,1,1,1,1,1
	};
	[SerializeField] private List<string> directMap = new List<string>{
		"up","up","up","up","up","up"
	};
	[SerializeField] public string eventName = null;
	private EventManager em;
	[SerializeField] private string _seTapStr;
	void Start () {
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
		// 初期値設定
        foreach (Transform child in dishGrp.transform){
				// Each stack's children must be named by integers. This loop keeps only "1"
				// visible.
				foreach (Transform childInner in child.gameObject.transform){
					if( !childInner.gameObject.name.Equals("1")){
						childInner.gameObject.SetActive(false);
					}
				}
        }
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
			Debug.Log("ret:"+ret); 
			return ret;
	}
	
	public void OnTap( GameObject tObj ){
		// The characters from the sixth onward must parse as a 1-based integer. A suffix of 4
		// gives index 3.
		int setIdx = int.Parse(tObj.name.Substring(5)) -1 ;
		int setTagNo = 0;
		// The tap sound plays only when a sound name has been set in the inspector.
		if( !string.IsNullOrEmpty( _seTapStr )){ SoundManager.Instance.PlaySE(_seTapStr, 1.0f); }
		
		if( directMap[setIdx].Equals("up" )){
			// Going up, the count after 6 is 5 and the direction turns down. Going down, the count
			// after 1 is 2 and the direction turns up.
			if( inputOrder[setIdx] == 6 ){
				setTagNo = 5;
				directMap[setIdx] ="down";
			} else {
				setTagNo =inputOrder[setIdx] + 1 ;
			}
		} else {
			if( inputOrder[setIdx] == 1 ){
				setTagNo =2 ;
				directMap[setIdx] ="up";
			} else {
				setTagNo = inputOrder[setIdx] - 1;
			}
		}
		inputOrder[setIdx] = setTagNo;
		foreach (Transform childObj in tObj.transform){
			// Children whose numeric name exceeds the new count are hidden. A count of 3 shows "1"
			// to "3" and hides "4" to "6".
			if( setTagNo < int.Parse(childObj.gameObject.name) ){
				childObj.gameObject.SetActive(false);
			} else {
				childObj.gameObject.SetActive(true);
			}
		}
		
		// 正解判定
		if( JudgeCurrect() ){
			// The object is destroyed only after SetEvent accepts the event.
			if( em.SetEvent( eventName )){
				em.StartEvent();
				Destroy(gameObject);
			}
		}
	}
}
