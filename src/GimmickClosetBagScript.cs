/*
 * Runs a dial lock whose digits each step from 0 to 9 and wrap when tapped. After every tap the
 * digits are compared with one of two answer lists, chosen by kind. A match shows _dummy and plays
 * the unlock sound. Half a second later it requests the matching event from EventManager, and
 * destroys this object if the event is accepted.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UniRx;
using UnityEngine.UI;

public class GimmickClosetBagScript : MonoBehaviour
{
	[SerializeField]
	public int kind;
	[SerializeField]
	GameObject _dummy;
	[SerializeField]
	public string eventName;
	[SerializeField]
	public string eventName2;
	EventManager em;
	
	[SerializeField]
	public List<int> correctList = new List<int>();
	[SerializeField]
	public List<int> correctList2 = new List<int>();
	[SerializeField]
	public List<int> inputOrder = new List<int>();
    
	// Use this for initialization
	void Start()
    {
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
    }
	
	/// <summary>
	/// Counts position-by-position matches against correctList and returns true only when kind is 0
	/// and every entry matches. An empty inputOrder counts as a match. correctList must be at least
	/// as long as inputOrder.
	/// </summary>
	bool JudgeCurrect()
	{
		bool ret = false;
		
		if( kind != 0 ) return ret;
		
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
	
	/// <summary>
	/// Runs the same comparison against correctList2 and only when kind is 1, so for a given kind
	/// at most one of the two checks can succeed.
	/// </summary>
	bool JudgeCurrect2()
	{
		bool ret = false;
		
		if( kind != 1 ) return ret;
		
		int i = 0;
		
		int cnt = 0;
		foreach( int no in inputOrder )
		{
			if( no == correctList2[i] )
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

	public void OnTap( int order )
	{
		SoundManager.Instance.PlaySE( define.SoundSwitch, 1.0f );
		
		int calcInt = 0;
		
		// Wraps 9 back to 0, so repeated taps on a 8 give 9, then 0, then 1.
		if( inputOrder[order] == 9 )
		{
			calcInt = 0;
		}
		else
		{
			calcInt = inputOrder[order] + 1;
		}
		
		inputOrder[order] = calcInt;

		string calcStr = calcInt.ToString();
		// Button index n maps to the child BTN_(n+1), so OnTap(0) updates the text under BTN_1.
		GameObject obj = transform.FindChild( "BTN_" + (order+1).ToString() + "/Text" ).gameObject;
		obj.GetComponent<Text>().text = calcStr;

		if( JudgeCurrect() )
		{
			_dummy.SetActive( true );
			SoundManager.Instance.PlaySE( define.SoundKeyUnlock, 1.0f );
			Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ => {
				ClearNumber( eventName );
			});
		}

		if( JudgeCurrect2() )
		{
			_dummy.SetActive( true );
			SoundManager.Instance.PlaySE( define.SoundKeyUnlock, 1.0f );
			Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ => {
				ClearNumber( eventName2 );
			});
		}
	}
	/// <summary>
	/// This object is destroyed only if EventManager accepts the event; otherwise the lock stays on
	/// screen.
	/// </summary>
	public void ClearNumber(string n)
	{
		if( em.SetEvent( n ) )
		{
			em.StartEvent();
			Destroy( this.gameObject );
		}
	}
}
