/*
 * Shows a two-digit counter that each tap raises from 00 toward 99. Committing checks it against
 * two answers, and each answer shows _dummy and then leads to its own event. Any other value plays
 * a cancel sound and resets the counter to 00.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UniRx;

public class GimmickDeskPcInputNumberScript : MonoBehaviour
{
	[SerializeField]
	GameObject _dummy;
	
	[SerializeField]
	GameObject _numText;

	[SerializeField]
	public int correctNum;
	[SerializeField]
	public int correctNum2;
	[SerializeField]
	public int nowNum;
	
	[SerializeField]
	public string eventName;
	[SerializeField]
	public string eventName2;

	EventManager em;
	
	// Use this for initialization
	void Start()
    {
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
    }
	
	void InitNum()
	{
		nowNum = 0;
		// The D2 format pads to two digits, so 7 shows as 07.
		_numText.GetComponent<Text>().text = nowNum.ToString( "D2" );
	}

	public void OnCountUpTap()
	{
		// At 99 the next tap resets to 00 without playing the input sound.
		if( nowNum == 99 )
		{
			InitNum();
			return;
		}

		SoundManager.Instance.PlaySE( define.SoundInputPc, 1.0f );

		nowNum++;
		_numText.GetComponent<Text>().text = nowNum.ToString( "D2" );
	}

	public void OnCommit()
	{
		// correctNum is tested first, so if both answers are equal only eventName is ever used.
		if( correctNum == nowNum )
		{
			_dummy.SetActive( true );
			SoundManager.Instance.PlaySE( define.SoundInputPcSuccess, 1.0f );
			Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ => {
				ClearNumber( eventName );
			});
		}
		else if( correctNum2 == nowNum )
		{
			_dummy.SetActive( true );
			SoundManager.Instance.PlaySE( define.SoundInputPcSuccess, 1.0f );
			Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ => {
				ClearNumber( eventName2 );
			});
		}
		else
		{
			SoundManager.Instance.PlaySE( define.SoundCancel, 1.0f );
			InitNum();
		}
	}
	
	public void ClearNumber( string en )
	{
		if( em.SetEvent( en ) )
		{
			em.StartEvent();
			Destroy( this.gameObject );
		}
	}
}
