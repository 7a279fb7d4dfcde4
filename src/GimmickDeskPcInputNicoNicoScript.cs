/*
 * Flips each numbered slot between 0 and 1, showing red for 1 and blue for 0 on the same-named
 * child of _kigouGrp. When every slot equals correctList, _dummy appears and half a second later
 * eventName is requested. This object is left in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UniRx;

public class GimmickDeskPcInputNicoNicoScript : MonoBehaviour
{
	[SerializeField]
	GameObject _kigouGrp;

	[SerializeField]
	GameObject _dummy;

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

		GameObject tObj =_kigouGrp.transform.FindChild( obj.name ).gameObject;
		int calcInt = 0;
		// 0 becomes 1 and shows red; any other value becomes 0 and shows blue, so a slot preset
		// above 1 drops to 0 on its first tap.
		if( inputOrder[no] == 0 )
		{
			SetAtlasSprite.SetSprite( tObj, "Event/DeskAtlas_4", "desk_PC_PC_open_on_03_red" );
			calcInt = 1;
		}
		else
		{
			SetAtlasSprite.SetSprite( tObj, "Event/DeskAtlas_4", "desk_PC_PC_open_on_03_blue" );
			calcInt = 0;
		}
		
		inputOrder[no] = calcInt;

		// Checked after every tap, so the match is caught as soon as the last slot flips into
		// place.
		if( JudgeCurrect() )
		{
			_dummy.SetActive( true );
			Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ => {
				ClearAction();
			});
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
