/*
 * Sets the CanvasScaler to match width or height by comparing the screen's aspect with the
 * reference resolution. Also converts world positions into reference-resolution units, with
 * GetFixed rescaling pixels on whichever axis is matched.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(CanvasScaler))]
public class FixCanvasTool : MonoBehaviour
{
    void Awake()
    {
        FixResolution();
    }

    public void FixResolution()
    {
        var canvasScaler = GetComponent<CanvasScaler>();
        float designRatio = canvasScaler.referenceResolution.x * 1.0f / canvasScaler.referenceResolution.y;
        float currRatio = Screen.width * 1.0f / Screen.height;

        // Example: a 1080x1920 reference (0.5625) on a 1080x2400 screen (0.45) means the screen is
        // narrower, so width is matched.
        if (designRatio > currRatio)
        {
            canvasScaler.matchWidthOrHeight = 0;
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 1;
        }
    }

    public Vector2 WorldPosToUIPos (Vector3 worldPos,Canvas canvas)
    {
        Vector3 viewPortPos = Camera.main.WorldToViewportPoint(worldPos);//转化为视口坐标，屏幕左下角为(0,0)，右上角为(1,1)
        // Points outside the viewport return (-1, -1) instead of a position.
        if (viewPortPos.x >= 0 && viewPortPos.x <= 1 && viewPortPos.y >=0 && viewPortPos.y <= 1)
        {
            //转化为UI界面的坐标，与屏幕分辨率憨豆，Vector2.zero为正中心
            float posY = viewPortPos.y * Screen.height;
            float posX = viewPortPos.x * Screen.width;

            //现在的posX和posY受自适应分辨率大小影响
            //ScreenPos = UIPos * (目标分辨率 / 实际分辨率)
            return new Vector2(posX.GetFixed(canvas), posY.GetFixed(canvas));

            
        }
        return -Vector2.one;
    }
}

public static class FixCanvasToolExtension
{
    public static float GetFixed (this float value,Canvas canvas)
    {
        var canvasScaler = canvas.GetComponent<CanvasScaler>();
        //2.设置UI自适应，根据宽高比变换（宽高比越大，X变换越大）
        if (canvasScaler.matchWidthOrHeight == 0)
        {
            value *= canvasScaler.referenceResolution.x / Screen.width;
        }
        else
        {
            value *= canvasScaler.referenceResolution.y / Screen.height;
        }
        return value;
    }
}
