/*
 * Runs a stop-the-gauge timing game. The animator is frozen at start. The first tap resets the
 * slider to 0 and plays the meter animation from its start. The next tap freezes it and reads the
 * slider value. A value between 0.6 and 0.72 disables the start button and starts eventName after
 * one second. Meanwhile, a looping coroutine plays the gauge sound once a second while _isMove is
 * true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GimmickSheflTabletMeterScript : MonoBehaviour {
	[SerializeField]
	private GameObject _startBtn;

	[SerializeField]
	GameObject _slider;

	[SerializeField]
	bool _isMove;

	private Animator _anim;

	[SerializeField]
	public string eventName;
	EventManager em;

	/// <summary>
	/// 開始時処理
	/// </summary>
	void Start() {
		em = GameObject.Find("Manager").GetComponent<EventManager>();

		_anim = GetComponent<Animator>();
		// With speed 0 the animator is frozen until the first tap.
		_anim.speed = 0;

		// The coroutine is started by name with a one-second interval.
		StartCoroutine("CoroutineSePlay", 1f);

		_slider.GetComponent<Slider>().value = 0;

	}

	/// <summary>
	/// ボタン押下
	/// </summary>
	public void OnTap() {

		if(_isMove == false) {	//初回押下はスタート押下

			// ゲージをリセット
			_slider.GetComponent<Slider>().value = 0;

			_isMove = true;
			_anim.speed = 1.0f;
			_anim.Play("Anim_move_tablet_meter", 0, 0.0f);

		} else {				//2回目押下はゲージを止める

			_isMove = false;
			_anim.speed = 0;

			float val = _slider.GetComponent<Slider>().value;
			// Both bounds are inclusive. A value outside the window leaves the gauge stopped, and
			// the next tap starts a new run.
			if(0.6f <= val && 0.72f >= val ) {
				_startBtn.GetComponent<Button>().enabled = false;		// クリック無効

				//遅延で再生・クリア
				Observable.Timer(TimeSpan.FromSeconds(1.0f)).Subscribe(_ => {
					ClearAction();
				});

			}
		}

	}

	/// <summary>
	/// 宝物発生
	/// </summary>
	public void ClearAction() {
		if(em.SetEvent(eventName) == true) {
			em.StartEvent();
		}
	}

	private IEnumerator CoroutineSePlay(float t) {
		// The loop never ends. It checks _isMove after each wait, so the sound stops within a
		// second of the gauge stopping.
		while (true) {
			yield return new WaitForSeconds(t);
			if (_isMove) {
				SoundManager.Instance.PlaySE(define.SoundGauge, 1.0f);
			}
		}
	}
}
