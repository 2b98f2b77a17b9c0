/*
 * Abstract contract for a panel stack keyed by T: its canvas, panel path JSON, frame name, init,
 * push, a push that returns the panel's transform, and pop.
 */
using UnityEngine;

public abstract class UIStackConfig<T>
{
    public abstract Transform Canvas{get;set;}

    public abstract string PathJson{get;set;}

    public abstract string UIFrameName{get;set;}

    public abstract void Init();

    /// <summary>
    /// 入栈
    /// </summary>
    /// <param name="t"></param>
    public abstract void PushPanel(T t);


    public abstract Transform PushPanelR(T t);


    public abstract void Pop();
}
