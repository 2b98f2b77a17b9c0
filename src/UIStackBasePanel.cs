/*
 * Base class for stacked panels: enter and resume show the transform's canvas group, exit hides
 * it, and pause hides it unless asked to stay visible. Start forwards to the overridable Start2.
 */
using UnityEngine;

public class UIStackBasePanel : MonoBehaviour,IUIStackBasePaenl
{
    /// <summary>
    /// Start is public and not virtual, so subclasses put their setup in Start2.
    /// </summary>
    public void Start()
    {
        Start2();
    }


    public virtual void Enter()
    {
        this.transform.ShowCanvasGroup();
    }

    public virtual void Exit()
    {
        this.transform.HideCanvasGroup();
    }

    public virtual void Pause(bool isShowThis = false)
    {
        if(!isShowThis){
            this.transform.HideCanvasGroup();
        }
    }

    public virtual void ReSume()
    {
        this.transform.ShowCanvasGroup();
    }

    public virtual void Start2()
    {

    }
}
