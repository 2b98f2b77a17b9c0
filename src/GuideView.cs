/*
 * Drives a guide highlight over the UI. SetTargetRect converts the target's position to UGUI
 * coordinates, passes it to the material's _Center, and then calls SetSize. SetSize shrinks
 * _RectangleSize from full screen down to half the target size and shows the description text when
 * that tween ends. A flashing frame follows the same center. As a raycast filter, the overlay
 * blocks hits everywhere except inside the target rect, and it blocks all hits while no rect is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideView : MonoBehaviour, ICanvasRaycastFilter
{
    public Image im;
    public RectTransform rect;
    public Image flash;
    public Text miaoSu;

    public void Awake()
    {
        im = GetComponent<Image>();
        // A loop count of -1 makes the 0.5 s fade to transparent and back repeat without end.
        flash.DOColor(new Color(1f, 1f, 1f, 0), 0.5f).SetLoops(-1,LoopType.Yoyo);
    }

    public void SetPos(Vector2 center)
    {
        im.material.SetVector("_Center", center);
        flash.transform.localPosition = new Vector2(center.x, center.y);
    }

    public void SetSize(Vector2 size)
    {
        im.material.SetVector("_RectangleSize", new Vector4(Screen.width, Screen.height, 0, 0));
        // SetUpdate(true) runs the tween on unscaled time, so it still plays while Time.timeScale
        // is 0.
        im.material.DOVector(new Vector4(size.x/2, size.y/2, 0, 0),"_RectangleSize",0.5f).SetUpdate(true).OnComplete(() =>
        {
            miaoSu.gameObject.SetActive(true);
        });
        // The frame is 34 units wider and taller than the target, which leaves 17 units on each
        // side.
        flash.rectTransform.sizeDelta = new Vector2(size.x + 34, size.y + 34);
    }
    public void SetTargetRect(RectTransform rect)       //应该在ugui层的坐标系下
    {
        this.rect = rect;
        this.SetPos(Singlton<MainGame>.Instance.UIWorldToUGUI(rect.transform.position));
        this.SetSize(rect.sizeDelta);
    }

    public Vector2 WorldToUGUI(Vector3 pos)
    {
        Vector2 pointPos = (Vector2)pos;
        RectTransform canvas = UIPanelManager.Instance.mUIFrameCanvas.GetComponent<RectTransform>();
        Vector2 canvasSize = canvas.sizeDelta;
        //将屏幕左上角的坐标移到画布中心
        Vector2 posSize;
        // Example: on a 1920x1080 screen, the point (960,540) becomes (0,0); the canvas/screen
        // ratio then scales the offset into canvas units.
        posSize.x = pointPos.x - Screen.width/2;
        posSize.y = pointPos.y - Screen.height/2;
        Vector2 uiPos;//目标击点的固定坐标
        uiPos.x = posSize.x * (canvasSize.x / Screen.width);
        uiPos.y = posSize.y * (canvasSize.y / Screen.height);
        IDebug.Log("uiposSSS" + uiPos) ;
        return uiPos;
    }
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (null == rect)
        {
            return true;
        }
        return !RectTransformUtility.RectangleContainsScreenPoint(rect, sp, eventCamera);
    }
}
