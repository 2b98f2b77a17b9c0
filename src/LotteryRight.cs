using UnityEngine;
using UnityEngine.UI;

public class LotteryRight : MonoBehaviour
{
    public Sprite right1;
    public Sprite right2;
    public int defultRight;

    /// <summary>
    /// Seconds between sprite swaps, so the arrow blinks once per second.
    /// </summary>
    readonly float time = 1f;
    float proTime;
    private Image image;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        if (defultRight == 1) image.sprite = right1;
        else image.sprite = right2;
    }

    // Update is called once per frame
    void Update()
    {
        proTime += Time.deltaTime;

        if (proTime >= time)
        {
            proTime = 0;

            if (image.sprite == right1) image.sprite = right2;
            else image.sprite = right1;

            // The two sprites may differ in size, so the rect is resized after each swap.
            image.SetNativeSize();
        }
    }
}
