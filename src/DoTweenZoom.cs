using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pulses the object's scale up by BIG on each axis over Times seconds and back again, looping. The
/// pulse restarts on enable and pauses on disable.
/// </summary>
public class DoTweenZoom : MonoBehaviour
{
    public float Times =0.5f;
    public float BIG = 0.1f;
    private Tween tween;
    void Start()
    {
        // The scale is added, not multiplied: at scale 1 and BIG 0.1 it swings between 1 and 1.1.
        tween = transform.DOBlendableScaleBy(Vector3.one * BIG, Times).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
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
