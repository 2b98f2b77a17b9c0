using DG.Tweening;
using UnityEngine;

/// <summary>
/// Bobs the object 0.5 units up and back down, half a second each way, forever. It restarts on
/// enable and pauses on disable.
/// </summary>
public class DoTweenUpDown : MonoBehaviour
{
    private Tween tween;
    void Start()
    {
         tween = transform.DOBlendableMoveBy(new Vector3(0, 0.5f, 0), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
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
