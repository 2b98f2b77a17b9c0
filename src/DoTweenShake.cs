using DG.Tweening;
using UnityEngine;

/// <summary>
/// Swings the object 45 degrees about Y and back, two seconds each way, forever. It restarts on
/// enable and pauses on disable.
/// </summary>
public class DoTweenShake : MonoBehaviour
{
    private Tween tween;
    void Start()
    {
        tween = transform.DOBlendableRotateBy(new Vector3(0, 45, 0), 2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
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
