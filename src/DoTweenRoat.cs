/*
 * Spins the object endlessly about Z, turning 180 degrees every 1.5 seconds at a constant rate.
 * The spin restarts when enabled and pauses when disabled.
 */
using DG.Tweening;
using UnityEngine;

public class DoTweenRoat : MonoBehaviour
{
    private Tween tween;
    public LoopType loopType;
    void Start()
    {
        tween = transform.DOBlendableRotateBy(new Vector3(0, 0, -180), 1.5f, RotateMode.Fast).SetLoops(-1, loopType).SetEase(Ease.Linear);
    }
    private void OnEnable()
    {
        tween.Restart();
    }
    private void OnDisable()
    {
        tween.Pause();
    }
}
