/*
 * Toggles a light: each tap can play _seStr, then swaps the sibling Image between the on and off
 * sprites, with status recording which one is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;


public class GimmickDeskLeftLightScript : MonoBehaviour
{
	[SerializeField]
	bool status;
	
	[SerializeField]
	GameObject _switchObj;
	[SerializeField]
	GameObject _optObj;

	[SerializeField]
	string _seStr = string.Empty;
	
	// Use this for initialization
	void Start()
    {

    }

	public void OnTap()
	{
		if( !string.IsNullOrEmpty( _seStr ) )
		{
			SoundManager.Instance.PlaySE( _seStr, 1.0f );
		}
		
		// The image is found through the parent, so this component's object needs a sibling named
		// Image.
		GameObject imgObj = transform.parent.gameObject.transform.FindChild( "Image" ).gameObject;
		// A false status means the light is off, so the tap shows the on sprite before status
		// flips.
		if( !status )
		{
			SetAtlasSprite.SetSprite( imgObj, "Event/DeskAtlas_3", "desk_light_bg_on" );
		}
		else
		{
			SetAtlasSprite.SetSprite( imgObj, "Event/DeskAtlas_3", "desk_light_bg_off" );
		}
		status = !status;
	}
}
