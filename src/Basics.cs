using UnityEngine;
using DG.Tweening;

/// <summary>
/// Demo that loops both cubes back and forth between their start position and a point offset by
/// (-2, 2, 0), once with the shortcut and once with the generic tween.
/// </summary>
public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    /// <summary>
    /// Both tweens give the same motion. The second shows the getter/setter form that any other
    /// property could use.
    /// </summary>
    void Start()
    {
        // Setup: startup DOTween
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Setup: move cubeA to -2, 2, 0
        cubeA.DOMove(new Vector3(-2f, 2f, 0f), 1f)
            .SetRelative()  // Set the motion to be relative (to cubeA's initial position)
            .SetLoops(-1, LoopType.Yoyo);   // Loop forever

        // Setup: move cubeB to -2, 2, 0 using full DOTween.To()
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2f, 2f, 0f), 1f)
            .SetRelative()  // Set the motion to be relative (to cubeB's initial position)
            .SetLoops(-1, LoopType.Yoyo);  // Loop forever
    }
}
