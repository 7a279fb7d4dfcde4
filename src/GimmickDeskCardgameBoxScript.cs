/*
 * Cycles each numbered slot through the values 1 to 4 and shows the matching sprite on the
 * same-named child of _kigouGrp. After each tap the slots are compared with correctList, and a
 * full match requests eventName.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GimmickDeskCardgameBoxScript : MonoBehaviour
{
	[SerializeField]
	GameObject _kigouGrp;
	[SerializeField]
	public string eventName;
	EventManager em;
	
	[SerializeField]
	public List<int> correctList = new List<int>();
	[SerializeField]
	public List<int> inputOrder = new List<int>();
	
	// Use this for initialization
	void Start()
    {
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
    }

	bool JudgeCurrect()
	{
		bool ret = false;

		int i = 0;
		
		int cnt = 0;
		foreach( int no in inputOrder )
		{
			if( no == correctList[i] )
			{
				cnt++;
			}
			
			i++;
		}

		if( inputOrder.Count == cnt )
		{
			ret = true;
		}
		else
		{
			ret = false;
		}

		return ret;
	}
	
	public void OnTap( GameObject obj )
	{
		int no = int.Parse( obj.name ) - 1;
		Debug.Log( "btn no :" + no );

		SoundManager.Instance.PlaySE( define.SoundInputPc, 1.0f );

		int calcInt = 0;
		// 4 wraps to 1, so once tapped a slot never returns to 0; a slot starting at 0 goes to 1.
		if( inputOrder[no] == 4 )
		{
			calcInt = 1;
		}
		else
		{
			calcInt = inputOrder[no] + 1;
		}
		
		inputOrder[no] = calcInt;

		GameObject tObj =_kigouGrp.transform.FindChild( obj.name ).gameObject;
		// The sprite name ends in the slot's value, so a value of 3 selects
		// desk_drawer_book_hako_04_3.
		SetAtlasSprite.SetSprite( tObj, "Event/DeskAtlas_2", "desk_drawer_book_hako_04_" + calcInt );

		if( JudgeCurrect() )
		{
			ClearAction();
		}
	}
	
	public void ClearAction()
	{
		if( em.SetEvent( eventName ) )
		{
			em.StartEvent();
		}
	}
}
