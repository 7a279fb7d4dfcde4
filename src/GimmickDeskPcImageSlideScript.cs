/*
 * Shows one of five pages at a time: only the child of _group whose name parses to nowPage is
 * active. The arrows step nowPage forward or back, wrapping at either end.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GimmickDeskPcImageSlideScript : MonoBehaviour
{
	[SerializeField]
	GameObject _group;

	[SerializeField]
	public int nowPage = 1;

	// Use this for initialization
	void Start()
    {
		DispPageContents();
    }

	void DispPageContents()
	{
		foreach( Transform obj in _group.transform )
		{
			if( nowPage == int.Parse( obj.gameObject.name ) )
			{
				obj.gameObject.SetActive( true );
			}
			else
			{
				obj.gameObject.SetActive( false );
			}
		}
	}

	public void ClickArrow( string dire )
	{
		// Prev from page 1 goes to 5; any other direction string moves forward, and page 5 goes to
		// 1.
		if( dire.Equals( "Prev" ) )
		{
			if( nowPage == 1 )
			{
				nowPage = 5;
			}
			else
			{
				nowPage--;
			}
		}
		else
		{
			if( nowPage == 5 )
			{
				nowPage = 1;
			}
			else
			{
				nowPage++;
			}
		}

		SoundManager.Instance.PlaySE( define.SoundInputPc, 1.0f );

		DispPageContents();
	}
}
