/*
 * Turns a calendar forward one month per tap from month 9, swapping the paper's sprite and showing
 * the flip object. Month 11 reveals the number object. Month 12 hides it again and disables the
 * paper's button, so no further flips happen.
 */
using UnityEngine;

public class GimmickCalendarNumberScript : MonoBehaviour {
	[SerializeField] private GameObject _mekuri;
	[SerializeField] private GameObject _paper;
	[SerializeField] private GameObject _number;

	[SerializeField]
	public string eventName ;

	private EventManager em;

	/// <summary>
	/// Taps take this to 10, then 11, then 12.
	/// </summary>
	int _monthData = 9;

	// Use this for initialization
	void Start () {
		em = GameObject.Find ("Manager").GetComponent<EventManager> ();
	}

	public void OnTap(){
		SoundManager.Instance.PlaySE (define.SoundPage, 1.0f);

		_monthData++;
		SetAtlasSprite.SetSprite (_paper, "Event/CalenderAtlas_1", "calendar_" + _monthData.ToString(), false);

		_mekuri.SetActive (true);

		if (_monthData == 11) {
			_number.SetActive (true);
		} else if (_monthData == 12) {
			_paper.GetComponent<UnityEngine.UI.Button> ().enabled = false;
			_number.SetActive (false);
		}



	}

}
