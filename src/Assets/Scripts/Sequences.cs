using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {

    public Transform target;

    void Start()
    {
        // Most important: create a Sequence
        Sequence mySequence = DOTween.Sequence();

        // Append a MoveY tween to slide our target a bit upwards
        mySequence.Append(target.DOMoveY(2, 1));
        // Let's then join a Rotation to the previous tween (happens simultaneously and covers the same duration)
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        // Let's append a smaller scale on the Y axis
        mySequence.Append(target.DOScaleY(0.2f, 1));

        // If we want we can also add/prepend other tweens:
        // let's insert a relative MoveX tween at the beginning that uses the same duration of the whole sequence
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());

        // We configure the sequence as a whole
        mySequence.SetLoops(4, LoopType.Yoyo);

    }
}
