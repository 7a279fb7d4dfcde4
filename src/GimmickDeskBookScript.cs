/*
 * Drives four gauges, each a row of segment images under Book/Gauge_n, that the player raises with
 * a Down button or lowers with its sibling. inputOrder holds each gauge's level from 0 to 4, and
 * correctList holds the target levels. After every change the segments are redrawn from the atlas
 * and all levels are checked. A full match shows _dummyWall and plays the unlock sound, then half
 * a second later starts eventName and destroys this object if it is accepted.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UniRx;

public class GimmickDeskBookScript : MonoBehaviour
{
	[SerializeField]
	public GameObject gaugeGrp1;
	[SerializeField]
	public GameObject gaugeGrp2;
	[SerializeField]
	public GameObject gaugeGrp3;
	[SerializeField]
	public GameObject gaugeGrp4;

	[SerializeField]
	public GameObject _dummyWall;

	[SerializeField]
	List<int> correctList = new List<int>(new int[] {4,2,1,3});
	[SerializeField]
	List<int> inputOrder = new List<int>(new int[] {0,0,0,0});

	[SerializeField]
	public string eventName;
	EventManager em;
	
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

		Debug.Log( "ret:" + ret );

		return ret;
	}
	
	public void OnTap( GameObject tObj )
	{
		GameObject obj = tObj.transform.parent.gameObject;
		string name = obj.name;
		// Characters from index 6 onward of the parent's name are parsed as the 1-based gauge
		// number, so the parent name must follow that layout.
		int _no = int.Parse(name.Substring( 6 ) );

		GameObject selectBookImgGrp = transform.FindChild( "Book/Gauge_" + _no.ToString() ).gameObject;

		SoundManager.Instance.PlaySE( define.SoundGauge, 1.0f );
		
		// Every segment is set to off first, so the loop below only has to light the lower ones.
		foreach( Transform childTransform in selectBookImgGrp.transform )
		{
			SetAtlasSprite.SetSprite( childTransform.gameObject, "Event/DeskAtlas_1", "desk_drawer_book_off" );
		}

		int targetIdx = 0;

		// Down raises the level, capped at 4, and any other button lowers it, floored at 0. For
		// example, level 4 with Down stays at 4, and level 0 with the other button stays at 0.
		if( tObj.name.Equals( "Down" ) )
		{
			if( inputOrder[_no-1] >= 4 )
			{
				targetIdx = 4;
			}
			else
			{
				targetIdx = inputOrder[_no-1] + 1;
			}
		}
		else
		{
			if( inputOrder[_no-1] <= 0 )
			{
				targetIdx = 0;
			}
			else
			{
				targetIdx = inputOrder[_no-1] - 1;			
			}
		}

		int j = 0;
		// Lights the first targetIdx children in hierarchy order, so level 2 turns on children 0
		// and 1.
		foreach( Transform childTransform in selectBookImgGrp.transform )
		{
			if( targetIdx == j )
			{
				break;
			}
			
			SetAtlasSprite.SetSprite( childTransform.gameObject, "Event/DeskAtlas_1", "desk_drawer_book_on" );
			j++;
		}

		inputOrder[_no-1] = targetIdx;

		if( JudgeCurrect() )
		{
			_dummyWall.SetActive( true );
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
