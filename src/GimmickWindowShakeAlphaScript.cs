/*
 * While _openObj is active and no cooldown is running, each frame compares the device acceleration
 * with the previous reading through their dot product. A negative dot product counts as a shake.
 * Every shake starts a two-second cooldown through _isMove. The first shake schedules ClearAction
 * one second later, which starts eventName and destroys this object if SetEvent accepts it.
 * DebugShake follows the same shake path without the sensor.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 揺らす
/// </summary>
public class GimmickWindowShakeAlphaScript : MonoBehaviour
{
	[SerializeField]
	private GameObject _hintObj;
	[SerializeField]
	private GameObject _openObj;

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
	}

	// Update is called once per frame
	void Update () 
	{
		if(_isMove) {
			return;
		}

		if(!_openObj.activeSelf) {
			return;
		}

		ShakeCheck();
	}

	//加速度比較して振っているか判定
	private void ShakeCheck()
	{
		// Readings are not taken during the cooldown, so after it preAcceleration holds a value
		// from before the pause. On the first check it is the zero vector, which gives a dot
		// product of 0 and no shake.
		preAcceleration = Acceleration;
		Acceleration = Input.acceleration;
		// Negative means the readings point more than 90 degrees apart; e.g. (0,-1,0) then
		// (0.2,0.9,0) gives -0.9.
		DotProduct = Vector3.Dot (Acceleration, preAcceleration);
		//画面揺らし
		if(DotProduct<0) {
			ShakeCount++;		
			_isMove = true;
			Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ =>
			{
				_isMove = false;
			});
			// Only the first shake schedules the clear; later shakes just increase the count.
			if(ShakeCount==1) {
				Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
				{
					ClearAction();
				});
			}
		}
	}

	//揺らすイベント
	public void ClearAction()
	{
		if(em.SetEvent(eventName)) {
			em.StartEvent();
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Logs the DotProduct left from the last sensor check, not a value computed here.
	/// </summary>
	public void DebugShake()
	{
		ShakeCount++;		
		_isMove = true;
		Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ =>
		{
			_isMove = false;
		});
		if(ShakeCount==1) {
			Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
			{
				ClearAction();
			});
		}

		Debug.Log("dot :"+DotProduct);

	}
}
