/*
 * Number animations built on DOTween. Each method builds a sequence that is killed when it
 * completes. The sequence tweens a float from the start value to the target over the duration and
 * passes every intermediate value to a setter, which is either a Text label or a caller's
 * callback. Some variants append a completion callback, which runs only after the tween has
 * finished.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class DoTweenExtension
{
    public static void DoAnimation_heartbeat(this Transform mtrans, float duration, int skipTimes, float skipSpeed)
    {
    }

#region 数据跳动
    public static void TextJump(this Text mtext, float oldtext, float newText, float durtion, System.Action onComplete)
    {
        var mseq = DOTween.Sequence();
        mseq.SetAutoKill(true);
        mseq.Append(DOTween.To((value) =>
        {
            // The interpolated value of each frame passes through GetFloat(1) before it is written
            // as the label text.
            mtext.text = value.GetFloat(1).ToString();
        }, oldtext, newText, durtion));
        mseq.AppendCallback(() => onComplete?.Invoke());
    }

    /// <summary>
    /// 数字跳跃
    /// </summary>
    public static void NumberJump(int startNumber,int targetNumber,float durtion,System.Action<int> callbackValue)
    {
        var mseq = DOTween.Sequence();
        mseq.SetAutoKill(true);
        mseq.Append(DOTween.To((value) =>
        {
            // The cast truncates toward zero, so a jump from 0 to 10 reports 0 until the tween
            // value reaches 1, and it can report the same int on several frames in a row.
            callbackValue((int)value);
        }, startNumber, targetNumber, durtion));
    }

    /// <summary>
    /// 数字跳跃
    /// </summary>
    public static void NumberJump(int startNumber, int targetNumber, float durtion, System.Action<int> callbackValue,System.Action onComplete)
    {
        var mseq = DOTween.Sequence();
        mseq.SetAutoKill(true);
        mseq.Append(DOTween.To((value) =>
        {
            callbackValue((int)value);
        }, startNumber, targetNumber, durtion));
        mseq.AppendCallback(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
            

        });
    }

    public static void NumberJump(float startNumber, float targetNumber, float durtion, System.Action<float> callbackValue)
    {
        var mseq = DOTween.Sequence();
        mseq.SetAutoKill(true);
        mseq.Append(DOTween.To((value) =>
        {
            callbackValue(value);
        }, startNumber, targetNumber, durtion));
    }
    #endregion
}
