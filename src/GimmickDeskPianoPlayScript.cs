/*
 * Plays a keyboard: each tap on a numbered key restarts its Animator, plays the sound at that
 * key's index in _noteSeStr and appends the number to inputOrder. Once inputOrder is as long as
 * correctList it is compared. A mismatch clears it for a new attempt. A match starts eventName and
 * destroys this object if the event is accepted.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UniRx;


public class GimmickDeskPianoPlayScript : MonoBehaviour
{
	[SerializeField]
	GameObject _dummy;

	[SerializeField]
	GameObject _autoBtn;
    
	[SerializeField]
	GameObject _keyGroup;

	int tapCnt;

	[SerializeField]
	public string eventName;
	EventManager em;
	
	[SerializeField]
	public List<int> correctList = new List<int>();
	[SerializeField]
	public List<int> inputOrder = new List<int>();

	[SerializeField]
	public List<string> _noteSeStr = new List<string>();
	
	// Use this for initialization
	void Start()
    {
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();

		// Every key image starts fully transparent.
		foreach( Transform obj in _keyGroup.transform )
		{
			GameObject keyObj = obj.gameObject;
    		Image image = keyObj.GetComponent<Image>();
			image.color = new Color( 1, 1, 1, 0 );
		}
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
			inputOrder.Clear();
		}

		Debug.Log( "ret:" + ret );

		return ret;
	}
	
	public void OnTapKey( GameObject obj )
	{
		inputOrder.Add( int.Parse( obj.name ) );
		tapCnt++;
		obj.GetComponent<Animator>().enabled = true;
		obj.GetComponent<Animator>().Play(0, 0, 0f );

		// Key names are 1-based, so the key named "1" plays _noteSeStr[0]; the list needs one
		// entry per key.
		SoundManager.Instance.PlaySE( _noteSeStr[int.Parse( obj.name )-1], 1.0f );
		// Only a full-length sequence is judged, so with a five-note answer the first four taps
		// only record.
		if( inputOrder.Count != correctList.Count )
		{
			return;
		}

		if( JudgeCurrect() )
		{
			if( em.SetEvent( eventName ) )
			{
				em.StartEvent();
				Destroy( this.gameObject );
			}
		}
	}
}
