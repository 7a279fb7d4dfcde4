using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UniRx;


public class GimmickClosetCutRopeScript : MonoBehaviour
{
    
	[SerializeField]
	GameObject _keyGroup;

	[SerializeField]
	GameObject _dummy;
	
	[SerializeField]
	int _tapCnt;

	[SerializeField]
	public string eventName;
	EventManager em;
	
	[SerializeField]
	public List<int> correctList = new List<int>();
	[SerializeField]
	public List<int> inputOrder = new List<int>();

	[SerializeField]
	string _seTapStr;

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
			// A mismatch resets _tapCnt; OnTapRope puts the cut ropes back and clears inputOrder.
			_tapCnt = 0;
		}

		Debug.Log( "ret:" + ret );

		return ret;
	}
	
	/// <summary>
	/// Needs the scissors. The rope's name is its number. Hiding the rope means each one can be cut
	/// only once a try.
	/// </summary>
	public void OnTapRope( GameObject obj )
	{
		if( !GameData.Instance.SetItem.Equals( "item_scissors" ) )
		{
			return;
		}

		inputOrder.Add( int.Parse( obj.name ) );
		if( !string.IsNullOrEmpty( _seTapStr ) )
		{
			SoundManager.Instance.PlaySE( _seTapStr, 1.0f );
		}
		_tapCnt++;
		obj.SetActive( false );
			
		// Judged only after as many cuts as correctList has entries.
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
		else
		{
			foreach( int no in inputOrder )
			{
				obj.transform.parent.FindChild( no.ToString() ).gameObject.SetActive( true );
			}
			inputOrder.Clear();
		}
	}
}
