/*
 * Removes nails with the magnet. Each tap while item_magnet is selected hides the nail, counts it
 * and plays seTapStr. Once four have been counted, seClearStr plays and eventName starts, and this
 * object is destroyed if EventManager accepts the event.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UniRx;


public class GimmickDeskRemoveNailScript : MonoBehaviour
{
    
	[SerializeField]
	GameObject _tapObj;

	[SerializeField]
	int _tapCnt;
	Animator _anim;

	[SerializeField]
	public string eventName;
	EventManager em;

	public string seTapStr = string.Empty;
	public string seClearStr = string.Empty;

	private void OnEnable()
    {

    }
 
    // Disable イベント関数
    private void OnDisable()
    {
		
    }
	
	// Use this for initialization
	void Start()
    {
		_anim = GetComponent<Animator>();
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
    }
	
	public void OnTap( GameObject obj )
	{
		if( !GameData.Instance.SetItem.Equals( "item_magnet" ) )
		{
			return;
		}

		_tapCnt++;

		SoundManager.Instance.PlaySE( seTapStr, 1.0f );

		obj.SetActive( false );

		// The count starts from the serialized _tapCnt, so a non-zero value set in the inspector
		// means fewer taps are needed.
		if( 4 <= _tapCnt )
		{
			SoundManager.Instance.PlaySE( seClearStr, 1.0f );

			if( em.SetEvent( eventName ) )
			{
				em.StartEvent();
				Destroy( this.gameObject );
			}
		}
	}
}
