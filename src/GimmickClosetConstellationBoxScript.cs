/*
 * Holds a toggle puzzle worked with items. With the spanner selected, tapping a nut plays a sound
 * and removes it. With the lighter selected, tapping a button flips one slot of inputOrder between
 * 0 and 1 and shows or hides the same-named symbol in _kigouGrp. When every slot equals
 * correctList, eventName is requested from EventManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UniRx;
using UnityEngine.UI;

public class GimmickClosetConstellationBoxScript : MonoBehaviour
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

	/// <summary>
	/// True when each inputOrder entry equals the correctList entry at the same index; an empty
	/// inputOrder counts as matching.
	/// </summary>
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
	
	public void OnTapNut( GameObject obj )
	{
		if( !GameData.Instance.SetItem.Equals( "item_spanner" ) )
		{
			return;
		}

		SoundManager.Instance.PlaySE( define.SoundNeji, 1.0f );
		
		Destroy( obj );
	}

	public void OnTap( GameObject obj )
	{
		if( !GameData.Instance.SetItem.Equals( "item_lighter" ) )
		{
			return;
		}

		// Button names are 1-based numbers, so the button named "3" drives inputOrder[2].
		int no = int.Parse( obj.name ) - 1;
		Debug.Log( "btn no :" + no );
		SoundManager.Instance.PlaySE( define.SoundLighter, 1.0f );
		GameObject tObj = _kigouGrp.transform.FindChild( obj.name ).gameObject;

		int calcInt = 0;

		// A slot at 1 turns off and its symbol becomes fully transparent; any other value turns on
		// at full opacity.
		if( inputOrder[no] == 1 )
		{
			calcInt = 0;
			tObj.GetComponent<Image>().color = new Color( 1, 1, 1, 0 );
		}
		else
		{
			calcInt = 1;
			tObj.GetComponent<Image>().color = new Color( 1, 1, 1, 1 );
		}

		inputOrder[no] = calcInt;

		if( JudgeCurrect() )
		{
			ClearAction();
		}
	}
	
	/// <summary>
	/// Leaves this object in place even when the event starts.
	/// </summary>
	public void ClearAction()
	{
		if( em.SetEvent( eventName ) )
		{
			em.StartEvent();
		}
	}
}
