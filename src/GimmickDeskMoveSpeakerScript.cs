/*
 * Enables the Animator at Start once GameData has FLG_STAGE23_PLAY_PC_MUSIC set; otherwise its
 * state is left untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class GimmickDeskMoveSpeakerScript : MonoBehaviour
{
	[SerializeField]
	Animator _anim;

	// Use this for initialization
	void Start()
    {
		_anim = GetComponent<Animator>();

		if( GameData.Instance.GetEventFlg( "FLG_STAGE23_PLAY_PC_MUSIC" ) )
		{
			_anim.enabled = true;
		}
    }
}
