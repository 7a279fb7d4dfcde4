/*
 * A five-slot color puzzle. Each tap on slot order moves that slot one step through a fixed color
 * cycle, repaints the matching child Image, and then compares the whole sequence with correctList.
 * Start must have cached the EventManager from the "Manager" object before the first tap. When
 * every slot matches, the configured event is registered and started and the panel destroys
 * itself. If SetEvent returns false, the panel stays and taps keep cycling.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ポスターパネル
/// </summary>
public class GimmickPosterPanelScript : MonoBehaviour {
	[SerializeField] private GameObject _StarBtn1 = null;
	[SerializeField] private GameObject _StarBtn2 = null;
	[SerializeField] private GameObject _StarBtn3 = null;
	[SerializeField] private GameObject _StarBtn4 = null;
	[SerializeField] private GameObject _StarBtn5 = null; 
	[SerializeField] public readonly Dictionary<string, Color> colorMap = new Dictionary<string, Color>{
		{ "red",new Color(1f,0.13333334f,0.13333334f)},	// 赤
		{ "blue",new Color(0.13333334f,0.23529412f,1f)}, // 青
		{ "yellow",new Color(1f,0.7529412f,0f)}, // 黄色
		{ "purple",new Color(0.7058824f,0.13333334f,1f)}, // 紫
		{ "brown",new Color(0.4392157f,0f,0f)}// 茶色			
	};
	[SerializeField] private List<string> correctList = new List<string>{
		"brown","blue","red","yellow","purple"
	};
	[SerializeField] private List<string> inputOrder = new List<string>{
		"red","red","red","red","red"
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
			// Counts the positions where the input equals the expected color, so the result is
			// true only when all five match. correctList must have at least as many entries as
			// inputOrder, or the index lookup throws.
			foreach ( string chk in inputOrder ) {
				if( correctList[i].Equals(chk) ){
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
		Debug.Log("index :"+order );
		// タップ順調整用
		string setColor = string.Empty;
		// The cycle is red → blue → yellow → purple → brown → red. From the initial red, slot 0
		// needs four taps to reach brown. A stored value outside these five leaves setColor empty,
		// so the colorMap lookup below throws.
		if( inputOrder[order].Equals("brown") ){ setColor = "red"; }
		else if( inputOrder[order].Equals("red") ){ setColor = "blue"; }
		else if( inputOrder[order].Equals("blue") ){ setColor = "yellow"; }
		else if( inputOrder[order].Equals("yellow") ){ setColor = "purple"; }
		else if( inputOrder[order].Equals("purple") ){ setColor = "brown"; }
		inputOrder[order] =setColor;
		
		SoundManager.Instance.PlaySE( define.SoundSwitch, 1.0f);
		
		Color color = colorMap[setColor];
		// Children are named by 1-based slot number, so order 0 repaints the child "1".
		GameObject targetObj =  transform.FindChild((order+1).ToString()).gameObject;
		targetObj.GetComponent<UnityEngine.UI.Image>().color = color;
		// 正解判定
		if( JudgeCurrect() ){
			// The start and the self-destroy both depend on SetEvent accepting eventName.
			if( em.SetEvent( eventName )){
				em.StartEvent();
				Destroy(gameObject);
			}
		}
	}
}
