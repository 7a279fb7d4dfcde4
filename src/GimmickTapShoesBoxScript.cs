/*
 * Tapping hides _doorObj and plays the wooden-door sound; no other state is kept.
 */
using UnityEngine;

public class GimmickTapShoesBoxScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _doorObj;

	// Use this for initialization
	void Start()
	{
		
	}

	public void OnTap()
	{
		_doorObj.SetActive(false);
		SoundManager.Instance.PlaySE(define.SoundWoodDoor);
	}
}
