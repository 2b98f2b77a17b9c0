/*
 * Static helpers built on DOTween tweens and UniRx timers: two coin-fly effects that move a list
 * of UI transforms from a start point to an end point, and looping scale pulses on a single
 * transform. Both coin overloads read the shared static timing fields, so changing one of them
 * changes every later call. Coin i starts i * EveyrTimeDis seconds after the call. It flies to a
 * random point near startPos, then to endPos. When it arrives its scale is restored and
 * mtranCallback receives it. onComplete fires when the coin with the last index lands; that coin
 * starts last and, since every coin has the same durations, lands last.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Tool.Utils.Animation
{
    public static class AnimationOnScripts
    {


        /// <summary>
        /// Duration in seconds of the first leg, from startPos out to the random scatter point.
        /// </summary>
        private static float OneMove = 0.3f;


        /// <summary>
        /// Pause between the two legs, used only by the second overload and counted in its
        /// delayTime out value; zero or less skips the extra timer.
        /// </summary>
        public static float DelayTime = 0.5f;


        /// <summary>
        /// Duration in seconds of the second leg, from the scatter point to endPos.
        /// </summary>
        private static float TwoMove = 0.75f;


        /// <summary>
        /// Stagger between coin starts; for example, the coin at index 9 starts 9 * 0.03 = 0.27 s
        /// after the call.
        /// </summary>
        private static float EveyrTimeDis = 0.03f;


        /// <summary>
        /// Spin target of -360 degrees about Y; with FastBeyond360 and a 1 s tween, the coin makes
        /// one full turn per second.
        /// </summary>
        private static Vector3 mrotation = new Vector3(0f, -360f);
        public static void CoinFlyAni_UI(List<Transform> mlist, Vector3 startPos, Vector3 endPos, Action<Transform> mtranCallback, Action onComplete)
        {
            for (int i = 0; i < mlist.Count; i++)
            {
                // Copy of i so each closure keeps its own index; the for-loop variable is a single
                // variable shared by every closure, so all of them would see its final value.
                int index = i;
                Transform uicoin = mlist[index];
                // Scale read at call time and written back on arrival.
                Vector3 defaultScale = uicoin.localScale;
                // The integer Random.Range excludes its maximum, so the x offset is -200..199 and
                // the y offset is -100..99 units.
                Vector3 pos = startPos + new Vector3(UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(-100, 100), 0);

                Observable.Timer(TimeSpan.FromSeconds(i * EveyrTimeDis)).Subscribe(_ =>
                {
                    // The coin jumps to startPos only when its timer fires, so until its turn it
                    // stays wherever it was.
                    uicoin.position = startPos;
                    uicoin.DOMove(pos, OneMove).OnComplete(() =>
                    {
                        uicoin.DOMove(endPos, TwoMove).SetEase(Ease.InBack).OnComplete(() =>
                        {
                            uicoin.localScale = defaultScale;
                            mtranCallback(uicoin);
                            // With an empty list no timer is created, so onComplete is never
                            // invoked.
                            if (index == mlist.Count - 1)
                            {
                                onComplete?.Invoke();
                            }
                        });
                    });
                });
            }

        }
        /// <summary>
        /// Worked numbers: delayTime = 0.3 + 0.75 + 0.5 = 1.55. With 10 coins, durationTime = 1.55
        /// + 9 * 0.03 = 1.82, when the last coin lands.
        /// </summary>
        public static void CoinFlyAni_UI(List<Transform> mlist, Vector3 startPos, Vector3 endPos, out float delayTime, out float durationTime, Action<Transform> mtranCallback, Action onComplete)
        {
            // delayTime is one coin's flight time; durationTime adds the stagger of the last coin.
            // With an empty list the loop does nothing, durationTime comes out 0.03 s below
            // delayTime, and onComplete never fires.
            delayTime = OneMove + TwoMove + DelayTime;
            durationTime = delayTime + (mlist.Count - 1) * EveyrTimeDis;
            for (int i = 0; i < mlist.Count; i++)
            {
                int index = i;
                Transform uicoin = mlist[index];
                Vector3 defaultScale = uicoin.localScale;
                // Much tighter scatter than the first overload. x uses the integer Range
                // (-12..11), and y uses the float Range, which includes both ends.
                Vector3 pos = startPos + new Vector3(UnityEngine.Random.Range(-12, 12), UnityEngine.Random.Range(-10f, 10f), 0);

                Observable.Timer(TimeSpan.FromSeconds(i * EveyrTimeDis)).Subscribe(_ =>
                {
                    uicoin.position = startPos;
                    // The spin loops until the coin arrives at endPos.
                    var spin = uicoin.DORotate(mrotation, 1, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear).SetLoops(-1);
                    uicoin.DOMove(pos, OneMove).OnComplete(() =>
                    {
                        // DelayTime is read again here, when the first leg ends, so a change made
                        // after the call alters the pause even though delayTime was already
                        // computed from the old value.
                        if (DelayTime > 0)
                        {
                            Observable.Timer(TimeSpan.FromSeconds(DelayTime)).Subscribe(_1 =>
                            {
                                uicoin.DOMove(endPos, TwoMove).SetEase(Ease.Linear).OnComplete(() =>
                                {
                                    // Killing the endless spin leaves the coin at whatever angle
                                    // it had reached.
                                    spin.Kill();
                                    uicoin.localScale = defaultScale;
                                    mtranCallback(uicoin);
                                    if (index == mlist.Count - 1)
                                    {
                                        onComplete?.Invoke();
                                    }
                                });
                            });
                        }
                        else
                        {

                            // Same arrival handling as the delayed branch, run without the pause.
                            uicoin.DOMove(endPos, TwoMove).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                spin.Kill();
                                uicoin.localScale = defaultScale;
                                mtranCallback(uicoin);
                                if (index == mlist.Count - 1)
                                {
                                    onComplete?.Invoke();
                                }
                            });
                        }
                    });
                });
            }

        }


        /// <summary>
        /// Two 10% pulses, using 0.2, 0.2, 0.2 and 0.4 of onceTime, then a hold of disTime, looping
        /// forever. With the defaults one cycle takes 1.2 s. The sequence is not returned, so the
        /// caller gets no handle to stop it.
        /// </summary>
        public static void TransHuxiAni(this Transform mtrans, float onceTime = 1, float disTime = 0.2f)
        {
            Vector3 defaultScale = mtrans.localScale;
            var targetScale = defaultScale * 1.1f;
            var tween = DOTween.Sequence();
            tween.Append(mtrans.DOScale(targetScale, onceTime * 0.2f));
            tween.Append(mtrans.DOScale(defaultScale, onceTime * 0.2f));
            tween.Append(mtrans.DOScale(targetScale, onceTime * 0.2f));
            tween.Append(mtrans.DOScale(defaultScale, onceTime * 0.4f));
            // Tweening to the scale the transform already has acts as a wait.
            tween.Append(mtrans.DOScale(defaultScale, disTime));
            tween.SetLoops(-1);
        }

        /// <summary>
        /// Same pulse as TransHuxiAni, but the Sequence is returned so the caller can Kill it.
        /// </summary>
        public static Sequence TransHuxiAni_R(this Transform mtrans, float onceTime = 1, float disTime = 0.2f)
        {
            // The rest scale is whatever localScale is at call time, so starting a pulse while
            // another is still running would use a mid-pulse scale as its rest scale.
            Vector3 defaultScale = mtrans.localScale;
            var targetScale = defaultScale * 1.1f;
            var tween = DOTween.Sequence();
            tween.Append(mtrans.DOScale(targetScale, onceTime * 0.2f));
            tween.Append(mtrans.DOScale(defaultScale, onceTime * 0.2f));
            tween.Append(mtrans.DOScale(targetScale, onceTime * 0.2f));
            tween.Append(mtrans.DOScale(defaultScale, onceTime * 0.4f));
            tween.Append(mtrans.DOScale(defaultScale, disTime));
            tween.SetLoops(-1);
            return tween;
        }


        /// <summary>
        /// Linear move to targetScale over half of onceTime and back over the other half, looping
        /// forever; the returned Sequence is the only way to stop it here.
        /// </summary>
        public static Sequence TransChangeScale_R(this Transform mtrans, Vector3 targetScale, float onceTime)
        {
            Vector3 defaultScale = mtrans.localScale;
            var tween = DOTween.Sequence();
            tween.Append(mtrans.DOScale(targetScale, onceTime * 0.5f).SetEase(Ease.Linear));
            tween.Append(mtrans.DOScale(defaultScale, onceTime * 0.5f).SetEase(Ease.Linear));

            tween.SetLoops(-1);
            return tween;
        }


        /// <summary>
        /// Same loop as TransChangeScale_R, except that the Sequence is not returned.
        /// </summary>
        public static void PlayAni_Huxi(this Transform mtrans, Vector3 targetScale, float onceTime)
        {
            Vector3 defaultScale = mtrans.localScale;
            var tween = DOTween.Sequence();
            tween.Append(mtrans.DOScale(targetScale, onceTime * 0.5f).SetEase(Ease.Linear));
            tween.Append(mtrans.DOScale(defaultScale, onceTime * 0.5f).SetEase(Ease.Linear));

            tween.SetLoops(-1);
        }

    }

}
