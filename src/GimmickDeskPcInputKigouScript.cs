/*
 * Runs three gauges under Screen/Gauge_n that bounce between their ends. Each tap moves one gauge
 * a step in the direction stored for it in directMap, and the direction flips at either end.
 * inputOrder holds the levels and correctList the targets. A full match shows _dummyWall, plays
 * the unlock sound and half a second later starts eventName. Separately, ten seconds after Start,
 * _normalHole is shown with the unlock sound, whatever the gauges hold.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UniRx;


public class GimmickDeskPcInputKigouScript : MonoBehaviour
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
	public GameObject _normalHole;

    
	[SerializeField]
	List<int> correctList = new List<int>(new int[] {4,2,1});
	[SerializeField]
	List<int> inputOrder = new List<int>(new int[] {0,0,0});
    
	[SerializeField]
	List<string> directMap = new List<string>(new string[] {"right","right","right"});

	[SerializeField]
	public string eventName;
	EventManager em;
	
	// Use this for initialization
	void Start()
    {
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();

		Observable.Timer(TimeSpan.FromSeconds(10)).Subscribe(_ => {
				DispNormalHole();
			});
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
		// Characters from index 4 onward of the tapped object's name give the 1-based gauge
		// number.
		int _no = int.Parse(tObj.name.Substring( 4 ) );

		GameObject selectGaugeImgGrp = transform.FindChild( "Screen/Gauge_" + _no.ToString() ).gameObject;

		SoundManager.Instance.PlaySE( define.SoundGauge, 1.0f );
		
		foreach( Transform childTransform in selectGaugeImgGrp.transform )
		{
			childTransform.gameObject.SetActive( false );
		}

		int targetIdx = 0;

		// Levels bounce. Rising, a level of 5 becomes 4 and the direction flips to left. Falling,
		// a level of 0 becomes 1 and it flips back to right. Starting from 4 while rising, taps
		// give 5, 4, 3, 2, 1, 0, then 1.
		if( directMap[_no-1].Equals( "right" ) )
		{
			if( inputOrder[_no-1] == 5 )
			{
				targetIdx = 4;
				directMap[_no-1] = "left";
			}
			else
			{
				targetIdx = inputOrder[_no-1] + 1;
			}
		}
		else
		{
			if( inputOrder[_no-1] == 0 )
			{
				targetIdx = 1;
				directMap[_no-1] = "right";
			}
			else
			{
				targetIdx = inputOrder[_no-1] - 1;			
			}
		}

		int j = 0;
		// Shows and lights the first targetIdx segments, using sprite number j+1 for child j, so
		// level 3 uses the sprites ending _mater_01 to _mater_03.
		foreach( Transform childTransform in selectGaugeImgGrp.transform )
		{
			if( targetIdx == j )
			{
				break;
			}
			
			childTransform.gameObject.SetActive( true );

			SetAtlasSprite.SetSprite( childTransform.gameObject, "Event/DeskAtlas_4", "desk_PC_PC_open_on_02_up_mater_0" + (j+1).ToString() );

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

	/// <summary>
	/// Does nothing when _normalHole is not assigned, so the timer from Start can fire regardless.
	/// </summary>
	public void DispNormalHole()
	{
		if( null != _normalHole )
		{
			_normalHole.SetActive( true );
			SoundManager.Instance.PlaySE( define.SoundKeyUnlock, 1.0f );
		}
	}
}
