/*
 * Records the order in which numbered buttons are tapped, disabling each one so it can be chosen
 * once per attempt. Once the taps equal correctList in count, the order is checked. A wrong order
 * clears the input and re-enables every button in _keyGroup. A right one shows _dummy, plays the
 * unlock sound and half a second later starts eventName.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UniRx;

public class GimmickDeskAnimalBookScript : MonoBehaviour
{
	[SerializeField]
	GameObject _dummy;

	[SerializeField]
	GameObject _keyGroup;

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
			// Clearing the input and re-enabling the buttons here starts a fresh attempt; without
			// this the disabled buttons would leave the player unable to retry.
			inputOrder.Clear();
			
			foreach( Transform obj in _keyGroup.transform )
			{
				GameObject keyObj = obj.gameObject;
    			Button button = keyObj.GetComponent<Button>();
    			button.interactable = true;			
			}
		}
		return ret;
	}
	
	public void OnTap( GameObject obj )
	{
		SoundManager.Instance.PlaySE( define.SoundSwitch, 1.0f );
		Button button = obj.GetComponent<Button>();
		button.interactable = false;
		inputOrder.Add( int.Parse( obj.name ) );
			
		// A partly entered order is never judged: with four answers, the first three taps only
		// record.
		if( inputOrder.Count != correctList.Count )
		{
			return;
		}

		if( JudgeCurrect() )
		{
			_dummy.SetActive( true );
			SoundManager.Instance.PlaySE( define.SoundKeyUnlock, 1.0f );
			Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ => {
				ClearNumber();
			});
		}
	}
	
	public void ClearNumber()
	{
		if( em.SetEvent( eventName ) )
		{
			em.StartEvent();
			Destroy( this.gameObject );
		}
	}
}
