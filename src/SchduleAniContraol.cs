/*
 * Animates a progress bar from a start value by an added amount, both on a 0–100 scale, while a
 * second label counts up the added part. SetInfo resets the bar and labels, picks a step size from
 * the amount and starts IE_ANI. After its delay, IE_ANI advances the bar in equal steps every 0.01
 * s and then sets the added label to the exact amount.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class SchduleAniContraol : MonoBehaviour
{

    public Image SliderValue;

    public Text SliderText;

    public Text AddValueText;


    [SerializeField]
    public float SliderOnceTime { get; set; } = 0.01f;

    /// <summary>
    /// Sets the info.
    /// </summary>
    /// <param name="startValue">Start value.</param>
    /// <param name="addvalue">Addvalue.</param>
    /// <param name="startAniDelayTime">Start ani delay time.</param>
    public void SetInfo(float startValue, float addvalue, float startAniDelayTime)
    {
        // Stops any earlier run, so only the new coroutine writes to the bar and labels.
        StopAllCoroutines();

        IDebug.Log("进度动画:" + startValue + "/" + addvalue);
        AddValueText.text = "+0.00%";
        SliderValue.fillAmount = startValue * 0.01f;
        SliderText.text = string.Format("{0}%", startValue.ToString("0.00"));

        float mZhichadingWei = SliderOnceTime;
        // Larger amounts use larger steps and so need fewer ticks. With the default 0.01, an
        // amount of 3 steps by 0.1 for 30 ticks, and an amount of 12 steps by 0.5 for 24 ticks.
        if (addvalue < 1)
        {
            mZhichadingWei = SliderOnceTime;
        }
        else if (addvalue < 5)
        {
            mZhichadingWei = SliderOnceTime * 10f;
        }
        else if (addvalue < 10)
        {
            mZhichadingWei = SliderOnceTime * 20f;
        }
        else
        {
            mZhichadingWei = SliderOnceTime * 50f;
        }

        StartCoroutine(IE_ANI(startValue, addvalue, mZhichadingWei, startAniDelayTime, value => {
            SliderValue.fillAmount = value;
            SliderText.text = string.Format("{0}%", (value * 100).ToString("0.00"));
        }, nowAddvalue => {
            AddValueText.text = string.Format("+{0}%", nowAddvalue.ToString("0.00"));
        }));
    }

    /// <summary>
    /// Ies the ani.
    /// </summary>
    /// <returns>The ani.</returns>
    /// <param name="starvalue">Starvalue.</param>
    /// <param name="addvalue">Addvalue.</param>
    /// <param name="slideronceTime">Slideronce time.</param>
    /// <param name="startAniDelayTime">Start ani delay time.</param>
    /// <param name="sliderfillamout">Sliderfillamout.</param>
    /// <param name="nowAddvalue">Now addvalue.</param>
    /// <param name="complete">Complete.</param>
    private IEnumerator IE_ANI(float starvalue, float addvalue, float slideronceTime, float startAniDelayTime, System.Action<float> sliderfillamout, System.Action<float> nowAddvalue, System.Action complete = null)
    {
        yield return new WaitForSeconds(startAniDelayTime);

        // WaitForSeconds resumes on the first frame after the time has passed, so each tick lasts
        // at least one frame.
        WaitForSeconds delay = new WaitForSeconds(0.01f);
        // An amount smaller than one step gives 0 checks; the loop then does not run and only the
        // final label is set.
        int checks = (int)(addvalue / slideronceTime);
        float mSliderValue = starvalue;
        sliderfillamout(starvalue * 0.01f);
        float onceAdd = addvalue / checks;
        float mnowAddvalue = 0;
        for (int i = 0; i < checks; i++)
        {
            mSliderValue += onceAdd;
            // Reaching 100 drops the bar back to 0, and it keeps climbing from there for the
            // remaining steps.
            if (mSliderValue >= 100)
            {
                mSliderValue = 0;
            }
			sliderfillamout(mSliderValue * 0.01f);
            mnowAddvalue += onceAdd;
            nowAddvalue(mnowAddvalue);
            yield return delay;
        }
        // The summed steps can drift from addvalue in float arithmetic, so the label ends on the
        // exact amount.
        nowAddvalue(addvalue);
        if (complete != null)
        {
            complete();
        }
        yield return null;
    }
}
