/*
 * Tapping hides _tapObj and plays the wooden-door sound; no other state is kept.
 */
using UnityEngine;

public class GimmickTapShoesBoxDoorScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _tapObj;

	// Use this for initialization
	void Start()
	{
		
	}

	public void OnTap()
	{
		_tapObj.SetActive(false);
		SoundManager.Instance.PlaySE(define.SoundWoodDoor);
	}
}
