/*
 * Activates _showObj one second after Start through a UniRx timer, and does nothing if it is
 * unset.
 */
using UnityEngine;
using System;
using UniRx;

public class GimmickDelayShowObjectScript : MonoBehaviour
{
	[SerializeField]
	GameObject _showObj;
	
	// Use this for initialization
	void Start()
    {
		Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => {
			ShowObject();
		});
    }
	
	public void ShowObject()
	{
		if( null != _showObj )
		{
			_showObj.SetActive( true );
		}
	}
}
