/*
 * Each tap plays a page sound and writes st to the Animator bool "status", then flips st, so taps
 * alternate between opening and closing as long as st starts at true.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickDustBoxAnimScript : MonoBehaviour {
	[ SerializeField ]
	private Animator _anim;

	[ SerializeField ]
	public bool st = true;

	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator>();
	}

	public void OnTap() {
		SoundManager.Instance.PlaySE(define.SoundPage, 1.0f);
		_anim.SetBool("status", st);
		st = !st;

	}
}
