/*
 * Sets up the build scene for the current unlock level and runs a temporary animation speed-up.
 * Awake hides every child, then shows one and, below level 4, places the level's model prefab
 * under its MODE node; it also subscribes to the speed flag. Update counts down the shared static
 * timer, restores normal speed when it runs out, and drives a fill image registered through
 * SetBgAni.
 */
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BuildScene : MonoBehaviour
{
    public BuildScene Instance { get; private set; }
    public static bool changeSpeed = false;
    public static GameObject nowScene;
    public static float countdown;

    /// <summary>
    /// 1使用钉子,2使用锤子 3未使用
    /// </summary>
    public static UniRx.ReactiveProperty<int> useBtn = new UniRx.ReactiveProperty<int>();
    private static Image mCoungDownImage;
    private static float MaxCoungDown;

    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        if (GameDataMgr.Simple.Data.lockNum < 4)
        {
            // lockNum 2 loads BuildScene/2 and uses child index 1.
            nowScene = Instantiate(Resources.Load<GameObject>("BuildScene/" + GameDataMgr.Simple.Data.lockNum));
            Transform b = transform.GetChild(GameDataMgr.Simple.Data.lockNum - 1);
            b.gameObject.SetActive(true);

            nowScene.transform.SetParent(b.Find("MODE"));
            nowScene.transform.localPosition = Vector3.zero;
            nowScene.transform.localEulerAngles = Vector3.zero;
        }
        else transform.GetChild(2).gameObject.SetActive(true);



        if (BuildToolPanel.Instance != null) BuildToolPanel.Instance.buildScene = this;
        Singlton<MainGame>.Instance.BuildToolIsSpeeding.Subscribe(value =>
        {
            if (value)
            {
                changeSpeed = true;
                // The speed-up lasts 60 seconds of Update time; the fill ratio still uses the
                // maximum set by SetBgAni.
                countdown = 60;
                SetAnimSpeed(10);
            }
            else
            {
                 changeSpeed = false;
                MaxCoungDown = 0;
                SetAnimSpeed(1);
            }
        }).AddTo(this);
    }

    public static void SetAnimSpeed(float speed)
    {
        if (nowScene != null)
        {
            if (nowScene.GetComponentsInChildren<Animator>() != null)
            {
                foreach (var item in nowScene.GetComponentsInChildren<Animator>())
                {
                    item.speed = speed;
                }
            }
        }
    }

    void Update()
    {

        countdown -= Time.deltaTime;
        // changeSpeed is cleared so speed is restored only once; the early return skips the image
        // update for that frame.
        if (countdown < 0 && changeSpeed)
        {
            changeSpeed = false;
            SetAnimSpeed(1);
            return;
        }
        if(mCoungDownImage!=null)
        {
            if(countdown<0)
            {
                mCoungDownImage.fillAmount = 1;
            }
            else
            {
                // After SetBgAni(image, 30) and 15 seconds, fill is 15 / 30 = 0.5; once the timer
                // is below zero the image shows full.
                mCoungDownImage.fillAmount = countdown / MaxCoungDown;
            }
        }
    }

    public static void SetBgAni(Image mImage,float mcountDown)
    {
        mCoungDownImage = mImage;
        countdown = mcountDown;
        MaxCoungDown = mcountDown;
    }
}
