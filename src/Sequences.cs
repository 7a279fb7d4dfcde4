using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {

	public Transform target;

	void Start()
	{
		// Create a sequence
		Sequence mySequence = DOTween.Sequence();
		// Add a movement tween at the beginning
		mySequence.Append(target.DOMoveY(2, 1));
		// Add a rotation tween that runs together with the previous one
		mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
		// Add a scale tween when the previous ones have finished
		mySequence.Append(target.DOScaleY(0.2f, 1));
		// Add a movement tween at the beginning, lasting the whole Sequence
		mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());

        // Duration() read 2 seconds there (joined move and rotate, then scale); four yoyo loops
        // end back at the start.
        mySequence.SetLoops(4, LoopType.Yoyo);
	}
}
