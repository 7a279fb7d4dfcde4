/*
 * Six notes, each with a value from 1 to 8 that bounces between the ends. Each value is shown as a
 * vertical position. Start snaps every child of noteGrp to the lowest height, matching the initial
 * value 1. Each tap steps the tapped note's value in its current direction, moves the note to the
 * matching height, and checks all six values against correctList.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 上下タップ
/// </summary>
public class GimmickSelectClosetNoteScript : MonoBehaviour {
	[SerializeField] public GameObject noteGrp = null;
	[SerializeField] public GameObject _dummyWall = null;
	[SerializeField] private List<int> correctList = new List<int>{
		2,3,8,6,5,7
	};
	[SerializeField] private List<int> inputOrder = new List<int>{
	1,1,1,1,1,1
	};
	[SerializeField] private List<string> directMap = new List<string>{
		"up","up","up","up","up","up"
	};
	/// <summary>
	/// Value v is placed at heightMap[v-1], so 1 maps to 210 and 8 maps to 490, in steps of 40.
	/// </summary>
	private List<float> heightMap = new List<float>{
		210f,250f,290f,330f,370f,410f,450f,490f
	};
	[SerializeField] public string eventName = null;
	private EventManager em;
	void Start () {
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
		// 初期値設定
        foreach (Transform child in noteGrp.transform){
			Vector3 pos = child.gameObject.transform.localPosition;
			Debug.Log("pos:"+pos);
			// The children must start at heightMap[0] because inputOrder begins at 1 for every
			// note.
			pos.y = heightMap[0];
			child.gameObject.transform.localPosition = pos;
        }
	}
	
	/// <summary>
	/// 正解判定
	/// </summary>
	private bool JudgeCurrect(){
			bool ret = false;
			int i=0;
			int j=0;
			// A full match of all six entries is needed. correctList must be at least as long as
			// inputOrder.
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
		GameObject parentObj = tObj.transform.parent.gameObject;
		// The tapped object's name must be a 1-based integer, so the note named "3" uses index 2.
		// A non-numeric name throws on parse.
		int setIdx = int.Parse( tObj.name ) -1 ;
		int setTagNo = 0;
		SoundManager.Instance.PlaySE( define.SoundMenuCommon, 1.0f);
		
		// Values bounce. Going up, the value after 8 is 7 and the direction turns down. Going
		// down, the value after 1 is 2 and the direction turns up.
		if( directMap[setIdx].Equals("up" )){
			if( inputOrder[setIdx] == 8 ){
				setTagNo = 7;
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
		// 該当pos取得
		Vector3 pos = tObj.transform.localPosition;
		// 変化させる
		pos.y= heightMap[setTagNo-1];
		// Only y changes. For example, a new value of 6 moves the note to heightMap[5], which is
		// 410.
		tObj.transform.localPosition = pos;
		// 正解判定
		if( JudgeCurrect() ){
			// The event starts and the object is destroyed only when SetEvent accepts eventName.
			if( em.SetEvent( eventName )){
				em.StartEvent();
				Destroy(gameObject);
			}
		}
	}
}
