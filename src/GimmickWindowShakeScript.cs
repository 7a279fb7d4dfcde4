/*
 * Each frame outside the two-second cooldown, this compares the device acceleration with the
 * previous reading. A negative dot product counts as a shake. Unlike the alpha variant, nothing
 * besides the cooldown gates the check. The second shake switches on the robot's Animator, plays
 * the lighter-drop sound and schedules ClearLighter one second later. ClearLighter starts
 * eventName and destroys this object if SetEvent accepts it. OnTap only logs the button number.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 揺らす
/// </summary>
public class GimmickWindowShakeScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _robotObj;
	private Animator _robotAnim;

	[SerializeField]
	private bool _isMove = false;
	Vector3 Acceleration;
	Vector3 preAcceleration;
	[SerializeField]
	float DotProduct;

	[SerializeField]
	public int ShakeCount = 0;

	[SerializeField]
	public string eventName;
	private EventManager em;

	// Use this for initialization
	void Start()
	{
		em = GameObject.Find("Manager").GetComponent<EventManager>();
		_robotAnim = _robotObj.GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update () 
	{
		if(_isMove) {
			return;
		}

		ShakeCheck();
	}

	// ボタン関連
	public void OnTap(int order)
	{
		Debug.Log("btn no :"+order);
	}


	//加速度比較して振っているか判定
	private void ShakeCheck()
	{
		// No readings are taken during the cooldown, so preAcceleration may be a reading from
		// before the pause.
		preAcceleration = Acceleration;
		Acceleration = Input.acceleration;
		DotProduct = Vector3.Dot (Acceleration, preAcceleration);
		//画面揺らし
		if(DotProduct<0) {
			ShakeCount++;		
			_isMove = true;
			Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ =>
			{
				_isMove = false;
			});
			// Because each shake starts a two-second cooldown, the second shake is counted at
			// least two seconds after the first. Shakes after the second only increase the count.
			if(ShakeCount==2) {
				StartDropAnim();
				SoundManager.Instance.PlaySE(define.SoundDropLighter);

				Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
				{
					ClearLighter();
				});
			}
		}
	}

	private void StartDropAnim()
	{
		// The drop animation starts by switching the Animator component on.
		_robotObj.GetComponent<Animator>().enabled = true;
	}

	//ライター落とすイベント
	public void ClearLighter()
	{
		Debug.Log("Clear lighter :");
		if(em.SetEvent(eventName)) {
			em.StartEvent();
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Follows the shake path without the sensor and, unlike ShakeCheck, plays no drop sound.
	/// </summary>
	public void DebugShake()
	{
		ShakeCount++;		
		_isMove = true;
		Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ =>
		{
			_isMove = false;
		});
		if(ShakeCount==2) {
			StartDropAnim();
			Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
			{
				ClearLighter();
			});
		}

		Debug.Log("dot :"+DotProduct);

	}
}
