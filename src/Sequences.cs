using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        // Create the sequence and save it in a local variable
        Sequence s = DOTween.Sequence();
        s.Append(target.DOMoveY(2, 1)); //Move up
        s.Join(target.DORotate(new Vector3(0, 135, 0), 1)); // Rotate at the same time as Move
        s.Append(target.DOScaleY(0.2f, 1)); // Scale down
        // s.Duration(true) is read before any loops are set, so it is 2 seconds: the joined move
        // and rotate take 1 s, then the scale takes 1 s.
        s.Insert(0, target.DOMoveX(4, s.Duration(true))  // Also move on X for the whole Sequence length
            .SetRelative()  // Using relative allows me to start from the current X position
        );
        s.SetLoops(4, LoopType.Yoyo); // When finished play 3 more times back and forth
    }
}
