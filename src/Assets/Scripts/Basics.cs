using UnityEngine;
using DG.Tweening;

//Some basic DOTween usage examples
public class Basics : MonoBehaviour
{
    /// <summary>
    /// Both transforms must be assigned in the Inspector, since Start dereferences each one.
    /// </summary>
    public Transform cubeA, cubeB;

    /// <summary>
    /// A loop count of -1 repeats forever, and Yoyo plays each relative move back, so the cubes
    /// keep returning to their start.
    /// </summary>
    void Start()
    {
        //Init DOTween
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // -- ShortcutExtensions<T>.DOMove examples

        //Simple relative movement
        cubeA.DOMove(new Vector3(-2, 2f, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // -- DOTween.To examples

        //Simple relative movement
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2f, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
