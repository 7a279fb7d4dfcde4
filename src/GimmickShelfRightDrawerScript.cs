using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each tap moves the drawer animation one step by raising the Animator integer "status". Taps are
/// ignored for two seconds after each step while _isMove is set. The third tap also schedules
/// ClearEvent two seconds later, which starts eventName and destroys the object when the event is
/// accepted.
/// </summary>
public class GimmickShelfRightDrawerScript : MonoBehaviour {
    private Animator _anim;

	[SerializeField]
	bool _isMove;

	[SerializeField]
	public int tapCount;

	[SerializeField]
	public string eventName;
	EventManager em;

	/// <summary>
	/// 開始時処理
	/// </summary>
	void Start() {
		em = GameObject.Find("Manager").GetComponent<EventManager>();
		_anim = GetComponent<Animator>();
	}

	/// <summary>
	/// ボタン押下
	/// </summary>
	public void OnTap() {
		if(_isMove) {
			return;
		}

		tapCount++;

		// The animator receives the running count, so states are chosen by 1, 2, 3 and so on.
		_anim.SetInteger("status", tapCount);

		SoundManager.Instance.PlaySE(define.SoundSwitch2, 1.0f);

		_isMove = true;
		Observable.Timer(TimeSpan.FromSeconds(2.0f)).Subscribe(_ => {
			_isMove = false;
		});

		// Only the tap that reaches exactly 3 schedules the clear. Later taps keep raising status
		// without scheduling it again.
		if(tapCount==3) {
			Observable.Timer(TimeSpan.FromSeconds(2.0f)).Subscribe(_ => {
				ClearEvent();
			});
		}

	}

	public void StartMove() {
	}

	public void ClearEvent() {
		if (em.SetEvent(eventName) == true) {
			em.StartEvent();
			Destroy(this.gameObject);
		}

	}
}
