/*
 * OnTap is a one-way switch from the closed object to the open one: it hides the tap target and
 * plays _seStr if set. OnTapMalti flips between closed and open on every call, using whether
 * _openObj is active as the state, without sound and without touching the tap target.
 */
using UnityEngine;

public class GimmickTapWindowOpenCloseScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _closeObj;
	[SerializeField]
	private GameObject _openObj;
	[SerializeField]
	private GameObject _tapObj;

	// タップ時のSE
	[SerializeField]
	private string _seStr = null;

	// Use this for initialization
	void Start()
	{
		
	}

	public void OnTap()
	{
		_closeObj.SetActive(false);
		_openObj.SetActive(true);
		_tapObj.SetActive(false);
		if (!string.IsNullOrEmpty(_seStr)) {
			SoundManager.Instance.PlaySE(_seStr);
		}
	}

	public void OnTapMalti()
	{
		if(_openObj.activeSelf) {
			_openObj.SetActive(false);
			_closeObj.SetActive(true);
		} else {
			_openObj.SetActive(true);
			_closeObj.SetActive(false);
		}
	}
}
