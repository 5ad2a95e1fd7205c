using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {

    public Transform target;

    void Start() {
		// To create a Sequence you need to use DOTween.Sequence() like you see below.
		// Then you can just add other tweens to it using Append/Join.
		// Append adds the tween plus any defined interval at the end of the Sequence,
		// while Join adds the tween so that is starts together with the preceding one.
		// Intervals can be added using AppendInterval.
		// There's also Prepend and PrependInterval, which always work from
		// the beginning of the sequence, while Insert is used to insert tweens at specific times
		// (by default insertion is done at the end of the sequence, which is basically the same as Append).
		// "Target" here is the transform of a gameObject.

		// NOTE: Sequences can also contain callbacks, even beside Tweeners (which are tweens that need a To-Value)
		// (for example InsertCallback(30, myFunction); to insert a callback at a specific time).
		// To find out more about sequences check DOTween's manual.

		// Sequence example
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(target.DOMoveY(2, 1));
		mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
		mySequence.Append(target.DOScaleY(0.2f, 1));
		// Duration() is read after the first two steps are added, so it is 2 seconds (1s move plus
		// rotate joined, then 1s scale). Inserted at 0, the X move spans the whole sequence.
		mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
		// With 4 Yoyo loops the sequence plays forward, back, forward, back, and ends at its
		// starting state.
		mySequence.SetLoops(4, LoopType.Yoyo);
    }    
}
