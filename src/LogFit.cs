/*
 * Sets the Image on this object to one of two sprites from Resources, chosen by GameSwitch.GetLog;
 * each sprite is loaded once and then shared.
 */
using Tool.Utils;
using UnityEngine;
using UnityEngine.UI;
public class LogFit : MonoBehaviour
{
    public const string Path = "Log/LOGO";

    public const string Path1 = "Log/LOGO1";

    private static Sprite mLog1;

    private static Sprite mLog2;

    public static Sprite GetLog1
    {
        get
        {
            if (mLog1 == null)
            {
                mLog1 = Resources.Load<Sprite>(Path);
            }
            return mLog1;
        }
    }
    public static Sprite GetLog2
    {
        get
        {
            if (mLog2 == null)
            {
                mLog2 = Resources.Load<Sprite>(Path1);
            }
            return mLog2;
        }
    }

  
    private Image mImage;

    private void Start()
    {
        mImage = transform.GetComponent<Image>();
        // GameSwitch sets GetLog in Awake, which Unity runs before Start for objects active at
        // scene load. If the chosen sprite fails to load, the image is left unchanged.
        if (GameSwitch.GetLog)
        {
            if(GetLog1!=null)
            mImage.SetImage(GetLog1);
        }
        else 
        {
            if(GetLog2!=null)
            mImage.SetImage(GetLog2);
        }
    }
}
