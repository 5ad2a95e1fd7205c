using UnityEngine;
using DG.Tweening;

/// <summary>
/// Two cubes, each tweened two different ways, to compare the transform shortcut with the generic
/// getter/setter form of DOTween.
/// </summary>
public class Basics : MonoBehaviour {

    public Transform cubeA;
    public Transform cubeB;

    /// <summary>
    /// Both cubes move by the same relative offset (-2, 2, 0) over one second. With -1 loops and
    /// Yoyo they go there and back forever.
    /// </summary>
    void Start() {
		// Use default settings BUT override those specified here
		// (in this case the default log behaviour)
		DOTween.Init(recycleAllByDefault: false, useSafeMode: true, logBehaviour: LogBehaviour.ErrorsOnly);

		// Tweening is this easy!
		// NOTE: below are the most used methods,
		// but you can do much more (including punch/shake, timeScale, etc),
		// and use/combine Sequences.
		// Check the demos and documentation to find out!

		// --
		// EXAMPLE ANIMATING THE TRANSFORM.MOVE METHOD
		cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

		// --
		// EXAMPLE ANIMATING THE POSITION PROPERTY
		// This time sets some extra settings (EACH SETTING RETURNS THE SAME TWEEN, SO THEY CAN BE CONCATENATED)
		// BUT REMEMBER THAT !!!THE ORDER MATTERS!!!
		// (since the tween is returned by each of them, the order in which they are set
		// will affect them - and the returned value - in the order set)
		DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
