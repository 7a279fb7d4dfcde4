/*
 * Turns a calendar forward one month per tap, starting from month 9, by swapping the paper's
 * sprite and showing the flip object. On reaching month 12, the paper's button is disabled and the
 * hole object is shown.
 */
using UnityEngine;

public class GimmickCalendarCardgameScript : MonoBehaviour {
	[SerializeField] private GameObject _mekuri;
	[SerializeField] private GameObject _paper;
	[SerializeField] private GameObject _hole;

	[SerializeField]
	public string eventName ;

	private EventManager em;

	/// <summary>
	/// The first tap shows calendar_10, and the third reaches 12.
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

		if (_monthData == 12) {
			_paper.GetComponent<UnityEngine.UI.Button> ().enabled = false;
			_hole.SetActive (true);
		}
	}

}
